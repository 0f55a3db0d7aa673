using UnityEngine;

/// <summary>
/// The move tween: applies KJV3Tween's currentVector to the axes that move (modVector non-zero),
/// on the KJObject's x/y/z or else the game object's local position.
/// </summary>
public class KJMoveTween : KJV3Tween
{
    public static KJMoveTween Of(KJObject kjObject, GameObject gameObject, Vector3 end)
    {
        KJMoveTween tween = new KJMoveTween();
        tween.kjObject = kjObject;
        tween.gameObject = gameObject;
        tween.SetTarget(kjObject != null ? kjObject.Position : gameObject.transform.localPosition, end);
        return tween;
    }

    protected override void OnProgress(float progress)
    {
        base.OnProgress(progress);
        if (kjObject != null)
        {
            if (modVector.x != 0f)
            {
                kjObject.x = currentVector.x;
            }
            if (modVector.y != 0f)
            {
                kjObject.y = currentVector.y;
            }
            if (modVector.z != 0f)
            {
                kjObject.z = currentVector.z;
            }
            if (!kjObject.AutoProjection)
            {
                kjObject.Project();
            }
        }
        else if (gameObject != null)
        {
            Vector3 p = gameObject.transform.localPosition;
            if (modVector.x != 0f)
            {
                p.x = currentVector.x;
            }
            if (modVector.y != 0f)
            {
                p.y = currentVector.y;
            }
            if (modVector.z != 0f)
            {
                p.z = currentVector.z;
            }
            gameObject.transform.localPosition = p;
        }
    }
}

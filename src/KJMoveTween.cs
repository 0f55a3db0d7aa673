/*
 * Builds a move from the current position to end. On each progress step, KJV3Tween first updates
 * currentVector, and then its moving axes are copied onto the target. A KJObject is used before
 * the game object, and when its AutoProjection is off the tween projects it itself.
 */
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
            Vector3 p = Moved(kjObject.Position);
            kjObject.x = p.x;
            kjObject.y = p.y;
            kjObject.z = p.z;
            if (!kjObject.AutoProjection)
            {
                kjObject.Project();
            }
        }
        else if (gameObject != null)
        {
            gameObject.transform.localPosition = Moved(gameObject.transform.localPosition);
        }
    }

    /// <summary>
    /// An axis whose modVector is zero keeps the value p already has.
    /// </summary>
    Vector3 Moved(Vector3 p)
    {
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
        return p;
    }
}

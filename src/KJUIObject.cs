using UnityEngine;

/// <summary>
/// A KJObject on the UI: x and y are its anchored position in the canvas.
/// </summary>
public class KJUIObject : KJObject
{
    protected override void Awake()
    {
        base.Awake();
        RectTransform rect = transform as RectTransform;
        if (rect != null)
        {
            x = rect.anchoredPosition.x;
            y = rect.anchoredPosition.y;
        }
    }

    public override void Project()
    {
        base.Project();
        RectTransform rect = transform as RectTransform;
        if (rect != null)
        {
            rect.anchoredPosition = new Vector2(x, y);
        }
    }
}

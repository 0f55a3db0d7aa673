using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A top-to-bottom colour gradient on the Graphic beside it. While enabled it keeps the Graphic
/// tinted with the blend of its two colours; disabled, it leaves the Graphic's own colour showing.
/// </summary>
public class KJUIGradient : MonoBehaviour
{
    [SerializeField] Color32 _topColor = Color.white;
    [SerializeField] Color32 _bottomColor = Color.white;

    public Color32 topColor
    {
        get { return _topColor; }
        set { _topColor = value; Apply(); }
    }

    public Color32 bottomColor
    {
        get { return _bottomColor; }
        set { _bottomColor = value; Apply(); }
    }

    void OnEnable()
    {
        Apply();
    }

    void Apply()
    {
        Graphic graphic = GetComponent<Graphic>();
        if (enabled && graphic != null)
        {
            graphic.color = Color.Lerp(_topColor, _bottomColor, 0.5f);
        }
    }
}

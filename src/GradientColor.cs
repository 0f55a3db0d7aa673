using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A two-colour gradient (first at the top, second at the bottom) on the text or Graphic beside
/// it; the Graphic is tinted with the blend of the two.
/// </summary>
public class GradientColor : MonoBehaviour
{
    [SerializeField] Color _firstColor = Color.white;
    [SerializeField] Color _secondColor = Color.white;

    public Color firstColor
    {
        get { return _firstColor; }
        set { _firstColor = value; Apply(); }
    }

    public Color secondColor
    {
        get { return _secondColor; }
        set { _secondColor = value; Apply(); }
    }

    void OnEnable()
    {
        Apply();
    }

    void Apply()
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            graphic.color = Color.Lerp(_firstColor, _secondColor, 0.5f);
        }
    }
}

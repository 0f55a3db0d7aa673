using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Labelled menu button: Calibrate writes the label and sizes the button graphic, to sizeX when set
/// or else to fit the label.
/// </summary>
public class KJMenuButton : MonoBehaviour
{
    const float padding = 60f;

    public string label;
    public bool sideLabel;
    public bool hasPrice;
    public float sizeX;
    public Image buttonGraphic;
    public Text bodyText;

    [SerializeField]
    GameObject priceHolder;

    public KJButtonCore ButtonCore
    {
        get
        {
            return GetComponent<KJButtonCore>();
        }
    }

    public void Calibrate()
    {
        bodyText.text = label;
        // A side label sits at the left edge; otherwise it is centred.
        bodyText.alignment = sideLabel ? TextAnchor.MiddleLeft : TextAnchor.MiddleCenter;
        priceHolder.SetActive(hasPrice);

        float width = sizeX > 0f ? sizeX : bodyText.preferredWidth + padding;
        buttonGraphic.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
    }

    public void SetX(float x)
    {
        KJMath.SetX(transform, x);
    }

    // A label set without Calibrate (ScreenPopup's) shows from the next frame.
    void Update()
    {
        if (bodyText.text != label)
        {
            Calibrate();
        }
    }
}

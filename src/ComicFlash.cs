/*
 * Hides the flash image at Start. After showDelay it shows the image and has KJTime alternate
 * FlashOn and FlashOff, which switch the image between colorFlash and black. If a shake image is
 * set, it is also shaken on the Y axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComicFlash : MonoBehaviour
{
    [SerializeField]
    Image image;

    [SerializeField]
    Image shakeImage;

    [SerializeField]
    Color colorFlash = Color.white;

    [SerializeField]
    float showDelay = 0.35f;

    void Start()
    {
        image.gameObject.SetActive(false);

        KJTime.Add(Show, showDelay);
    }

    void Show()
    {
        image.gameObject.SetActive(true);
        KJTime.Flash(FlashOn, FlashOff, 0.05f, 2, null);

        // The shake image is optional; leaving it unassigned just skips the shake.
        if (shakeImage != null)
        {
            KJTween.Shake(shakeImage.gameObject, 25, 20, 0.85f, PELVODEX.Axis.Y);
        }
    }

    void FlashOn()
    {
        image.color = colorFlash;
    }

    void FlashOff() 
    {
        image.color = Color.black;
    }
}

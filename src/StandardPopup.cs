/*
 * Generic message popup with a header, body text and up to two colored buttons. Deploy takes a
 * pooled instance, fills the text and sets up both buttons. If no second callback was given, it
 * then hides the second button and centers the first before showing the popup. Callers choose the
 * labels, callbacks and a color for each button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StandardPopup : KJPopUpContent
{

    public enum ButtonColor
    {
        White,
        Yellow,
        Green,
        Red
    }

    [SerializeField]
    private Text headerField;
    [SerializeField]
    private Text bodyField;

    [SerializeField]
    private KJUIProxy buttonProxy1;
    [SerializeField]
    private KJUIProxy buttonProxy2;

    [SerializeField]
    private Sprite whiteButtonSprite;
    [SerializeField]
    private Sprite yellowButtonSprite;
    [SerializeField]
    private Sprite greenButtonSprite;
    [SerializeField]
    private Sprite redButtonSprite;

    private ButtonColor button1Color = ButtonColor.White;
    private ButtonColor button2Color = ButtonColor.White;

    /// <summary>
    /// Found in Awake from each proxy's linked object. The setters called by Deploy depend on them.
    /// </summary>
    private KJMenuButton button1;
    private KJMenuButton button2;

    private void Awake()
    {
        button1 = buttonProxy1.linkedObject.GetComponent<KJMenuButton>();
        button2 = buttonProxy2.linkedObject.GetComponent<KJMenuButton>();
    }

    public static StandardPopup Deploy(string header, string body
                                        , string button1 = ""
                                        , PELVODEX.VoidDelegate onPress1 = null
                                        , string button2 = ""
                                        , PELVODEX.VoidDelegate onPress2 = null
                                        , ButtonColor button1Color = ButtonColor.White
                                        , ButtonColor button2Color = ButtonColor.White)
    {
        StandardPopup p = KJPopUp.GetNew<StandardPopup>("StandardPopup");

        // The order matters: CenterButtons reads the delegates that SetButton1 and SetButton2 set.
        p.SetText(header, body);
        p.SetButton1(button1, onPress1, button1Color);
        p.SetButton2(button2, onPress2, button2Color);
        p.CenterButtons();
        KJPopUp.Deploy(p);


        return p;
    }

    public void SetText(string header, string body)
    {
        // The header is always upper-cased; the body text is kept as given.
        headerField.text = header.ToUpper();
        bodyField.text = body;


        // Bodies shorter than 100 characters are centered and longer ones are left-aligned. For
        // example, a 120-character message is set to MiddleLeft.
        if (body.Length < 100)
        {
            bodyField.alignment = TextAnchor.MiddleCenter;
        }
        else
        {
            bodyField.alignment = TextAnchor.MiddleLeft;
        }
    }

    public void SetColor(ButtonColor color, KJMenuButton button, GradientColor gradientColor)
    {
        // White only changes the sprite and leaves the text gradient as it is. The other colors
        // set both the sprite and the gradient from Formula.
        switch (color)
        {
            case ButtonColor.White:
                button.buttonGraphic.sprite = whiteButtonSprite;
                break;
            case ButtonColor.Green:
                button.buttonGraphic.sprite = greenButtonSprite;

                gradientColor.firstColor = Formula.greenFirstColor;
                gradientColor.secondColor = Formula.greenSecoundColor;
                break;

            case ButtonColor.Red:
                button.buttonGraphic.sprite = redButtonSprite;

                gradientColor.firstColor = Formula.redFirstColor;
                gradientColor.secondColor = Formula.redSeoundColor;
                break;
            case ButtonColor.Yellow:
                button.buttonGraphic.sprite = yellowButtonSprite;

                gradientColor.firstColor = Formula.yellowFirstColor;
                gradientColor.secondColor = Formula.yellowSecoundColor;
                break;

        }
    }

    public void SetButton1(string title, PELVODEX.VoidDelegate onPress, ButtonColor color)
    {
        button1.label = title;
        button1.sideLabel = false;
        button1.hasPrice = false;
        // The fixed width of 220 is set before Calibrate so the layout uses it.
        button1.sizeX = 220f;
        button1.Calibrate();
        button1.ButtonCore.SetActionDelegate(onPress);

        SetColor(color, button1, button1.bodyText.GetComponent<GradientColor>());
    }

    public void SetButton2(string title, PELVODEX.VoidDelegate onPress, ButtonColor color)
    {
        button2.label = title;
        button2.sideLabel = false;
        button2.hasPrice = false;
        button2.sizeX = 220f;

        SetColor(color, button2, button2.bodyText.GetComponent<GradientColor>());
        button2.Calibrate();
        button2.ButtonCore.SetActionDelegate(onPress);
    }

    private void CenterButtons()
    {
        // A null second callback, which is Deploy's default, means a single-button popup: button 1
        // moves to x 0 and button 2 is hidden.
        if (button2.ButtonCore.actionVoidDelegate == null)
        {
            button1.SetX(0f);
            button2.gameObject.SetActive(false);
        }
    }
}

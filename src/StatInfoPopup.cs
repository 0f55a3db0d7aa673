/*
 * Info popup with a header and up to two buttons, built like StandardPopup but without button
 * colors or body text. Deploy fills in the header and the buttons, then hides any button whose
 * callback is null. If only button 1 remains, it is centered.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatInfoPopup : KJPopUpContent
{

    [SerializeField]
    private Text headerField;

    [SerializeField]
    private KJUIProxy buttonProxy1;
    [SerializeField]
    private KJUIProxy buttonProxy2;


    private KJMenuButton button1;
    private KJMenuButton button2;

    private void Awake()
    {
        // Found from the proxies' linked objects. Every setter and CenterButtons depends on these.
        button1 = buttonProxy1.linkedObject.GetComponent<KJMenuButton>();
        button2 = buttonProxy2.linkedObject.GetComponent<KJMenuButton>();
    }

    public static StatInfoPopup Deploy(string header, string body
                                       , string button1 = ""
                                       , PELVODEX.VoidDelegate onPress1 = null
                                       , string button2 = ""
                                       , PELVODEX.VoidDelegate onPress2 = null)
    {
        StatInfoPopup p = KJPopUp.GetNew<StatInfoPopup>("StatInfoPopup");

        p.SetText(header, body);
        p.SetButton1(button1, onPress1);
        p.SetButton2(button2, onPress2);
        p.CenterButtons();

        KJPopUp.Deploy(p);


        return p;
    }

    public void SetText(string header, string body)
    {
        // Only the header is written; this popup has no body field.
        headerField.text = header;
    }    

    public void SetButton1(string title, PELVODEX.VoidDelegate onPress)
    {
        button1.label = title;
        button1.sideLabel = false;
        button1.hasPrice = false;
        button1.Calibrate();
        button1.ButtonCore.SetActionDelegate(onPress);

    }    

    public void SetButton2(string title, PELVODEX.VoidDelegate onPress)
    {
        button2.label = title;
        button2.sideLabel = false;
        button2.hasPrice = false;

        button2.Calibrate();
        button2.ButtonCore.SetActionDelegate(onPress);
    }

    private void CenterButtons()
    {
        if (button2.ButtonCore.actionVoidDelegate == null)
        {
            // Only the second callback is missing here, so the first button is moved to the
            // center.
            button1.SetX(0f);
            button2.gameObject.SetActive(false);
        }

        // This is checked on its own, so when neither callback is set both buttons end up hidden.
        if (button1.ButtonCore.actionVoidDelegate == null)
        {
            button1.gameObject.SetActive(false);
        }
    }

    public void Close()
    {
        // Closes the popup the same way the other popups' handlers do.
        KJPopUp.Close();
    }
}

/*
 * Display settings popup that toggles full screen and camera shake and picks a window size from
 * five fixed presets. All of these values are stored on AchievementManager.Singleton. Each handler
 * changes one value and then calls UpdateButtons, which relabels the buttons, applies the stored
 * size and mode to the screen and saves the settings. Awake locks any preset that is wider than
 * the last entry of Screen.resolutions.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScreenPopup : KJPopUpContent
{

    public KJMenuButton resuButton;
    public KJMenuButton shakeButton;
    /// <summary>
    /// These buttons follow the order of the preset arrays. Awake fills indexes 0 to 4, so at least
    /// five buttons are needed.
    /// </summary>
    public KJMenuButton[] resulutionBtns;

    private int[] resulutionWidth;
    private int[] resulutionHight;
    /// <summary>
    /// Width of the last entry in Screen.resolutions, which is used as the upper limit for the
    /// presets.
    /// </summary>
    private int maxResolution;

    private Resolution[] resolutions;

    [SerializeField]
    private Sprite redButtonSprite;

    private void Awake()
    {
        isCommon = false;

        resolutions = Screen.resolutions;
        // A preset wider than this is shown in red and disabled. For example, if the last entry is
        // 1440 wide, the 1920 X 1080 button is locked.
        maxResolution = resolutions[resolutions.Length - 1].width;

        resulutionWidth = new int[resulutionBtns.Length];
        resulutionHight = new int[resulutionBtns.Length];

        resulutionWidth[0] = 840;
        resulutionWidth[1] = 960;
        resulutionWidth[2] = 1024;
        resulutionWidth[3] = 1440;
        resulutionWidth[4] = 1920;
        resulutionHight[0] = 524;
        resulutionHight[1] = 600;
        resulutionHight[2] = 576;
        resulutionHight[3] = 810;
        resulutionHight[4] = 1080;

        for (int i = 0; i < resulutionBtns.Length; i++)
        {
            // The label reads, for example, "960 X 600".
            resulutionBtns[i].label = resulutionWidth[i] + " X " + resulutionHight[i];

            if (maxResolution < resulutionWidth[i])
            {
                GradientColor c = resulutionBtns[i].bodyText.GetComponent<GradientColor>();

                c.firstColor = Formula.redFirstColor;
                c.secondColor = Formula.redSeoundColor;
                resulutionBtns[i].buttonGraphic.sprite = redButtonSprite;

                // Disabling the button core makes the red button unclickable while it stays
                // visible.
                resulutionBtns[i].ButtonCore.enabled = false;
            }
        }

    }

    public static ScreenPopup Deploy()
    {
        ScreenPopup p = KJPopUp.GetNew<ScreenPopup>("ScreenPopup");

        // The labels are refreshed before the popup is shown, so they match the stored settings.
        p.UpdateButtons();

        KJPopUp.Deploy(p);


        return p;
    }

    public void OnToogleCameraShake()
    {
        AchievementManager.Singleton.enableShaking = !AchievementManager.Singleton.enableShaking;
        UpdateButtons();
    }

    private void UpdateButtons()
    {
        string res;

        if (AchievementManager.Singleton.fullScreen)
        {
            res = "FULL SCREEN";
        }
        else
        {
            res = "WINDOWED";
        }

        resuButton.label = string.Format("DISPLAY MODE: {0}", res);

        string cam = string.Empty;

        if (AchievementManager.Singleton.enableShaking)
        {
            cam = "ON";
        }
        else
        {
            cam = "OFF";
        }

        shakeButton.label = "CAM SHAKE: " + cam;
        shakeButton.Calibrate();


        // A stored size of zero or less means no size has been chosen yet, so the current
        // resolution is kept. The full screen flag is applied only together with a size.
        if (AchievementManager.Singleton.screenWidth > 0 && AchievementManager.Singleton.screenHeight > 0)
            Screen.SetResolution(AchievementManager.Singleton.screenWidth, AchievementManager.Singleton.screenHeight, AchievementManager.Singleton.fullScreen);

        // This runs after every change, so each toggle or preset choice is saved at once.
        DataController.SaveSettings();
    }

    public void OnToogleResolution()
    {
        AchievementManager.Singleton.fullScreen = !AchievementManager.Singleton.fullScreen;
        UpdateButtons();
    }

    public void Resolution0()
    {
        // Stores the preset; UpdateButtons then applies it and saves it.
        AchievementManager.Singleton.screenWidth = resulutionWidth[0];
        AchievementManager.Singleton.screenHeight = resulutionHight[0];
        UpdateButtons();
    }

    public void Resolution1()
    {
        AchievementManager.Singleton.screenWidth = resulutionWidth[1];
        AchievementManager.Singleton.screenHeight = resulutionHight[1];
        UpdateButtons();
    }

    public void Resolution2()
    {
        AchievementManager.Singleton.screenWidth = resulutionWidth[2];
        AchievementManager.Singleton.screenHeight = resulutionHight[2];
        UpdateButtons();
    }

    public void Resolution3()
    {
        AchievementManager.Singleton.screenWidth = resulutionWidth[3];
        AchievementManager.Singleton.screenHeight = resulutionHight[3];
        UpdateButtons();
    }

    public void Resolution4()
    {
        AchievementManager.Singleton.screenWidth = resulutionWidth[4];
        AchievementManager.Singleton.screenHeight = resulutionHight[4];
        UpdateButtons();
    }

    public void Resolution5()
    {
        AchievementManager.Singleton.screenWidth = resulutionWidth[5];
        AchievementManager.Singleton.screenHeight = resulutionHight[5];
        UpdateButtons();
    }

    public void Back()
    {
        KJPopUp.Back();
    }
}

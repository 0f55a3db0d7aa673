/*
 * Main settings popup with volume sliders, a frame rate toggle, links to other scenes and an entry
 * to the display settings popup. Deploy fills the controls from the audio manager and the profile
 * before showing the popup. The scene buttons close the popup first and then fade to the named
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopup : KJPopUpContent
{
    [SerializeField]
    private Text headerField;
    [SerializeField]
    private Text bodyField;
    [SerializeField]
    private Text versionField;
    [SerializeField]
    private GameObject starHolder;
    [SerializeField]
    private Slider soundSlider;
    [SerializeField]
    private Slider musicSlider;


    public KJMenuButton musicButton;
    public KJMenuButton soundButton;
    public KJMenuButton fpsButton;
    public KJMenuButton resuButton;

    private static PELVODEX.VoidDelegate dk;

    private void Awake()
    {
        isCommon = false;
    }

    public static SettingsPopup Deploy()
    {
        SettingsPopup p = KJPopUp.GetNew<SettingsPopup>("SettingsPopup");

        p.UpdateButtons();

        p.versionField.text = Profile.version;

        KJPopUp.Deploy(p);


        return p;
    }

    private void UpdateButtons()
    {
        // The sliders show the current volumes; their change handlers write new values back to
        // KJCanary.
        soundSlider.value = KJCanary.Singleton.SoundEffectData.volume;
        musicSlider.value = KJCanary.Singleton.MasterMusicVolume;

        fpsButton.label = "FPS: " + Profile.Singleton.fps;

        fpsButton.Calibrate();
        resuButton.Calibrate();

        // The star holder is hidden when the profile has no star, and nothing here shows it again.
        if (Profile.Singleton.Star < 1)
        {
            starHolder.SetActive(false);
        }
    }

    public void OnToggleFPS()
    {
        // Switches between 30 and 60: 30 % 60 + 30 = 60, and 60 % 60 + 30 = 30.
        Profile.Singleton.fps = Profile.Singleton.fps % 60;
        Profile.Singleton.fps += 30;

        // The new frame rate takes effect right away.
        Application.targetFrameRate = Profile.Singleton.fps;



        UpdateButtons();
    }

    public void OnExitToMenu()
    {
        KJPopUp.Close();
        KJCore.Singleton.FadeToScene("Splash");
    }

    public void OnCredit()
    {
        KJPopUp.Close();
        KJCore.Singleton.FadeToScene("Credit");
    }

    public void OnAchievement()
    {
        KJPopUp.Close();
        KJCore.Singleton.FadeToScene("Achievement");
    }

    public void OnCinematics()
    {
        KJPopUp.Close();
        KJCore.Singleton.Transitioner.FadeToScene("CinematicSelect");
    }

    public void OnComic()
    {
        KJPopUp.Close();

        // The flag is set before the fade so the Comic scene can read it.
        Profile.Singleton.globalManager.playAllComic = true;

        KJCore.Singleton.FadeToScene("Comic");
    }

    public void OnExit()
    {
        KJPopUp.Close();
        Application.Quit();
    }

    public void OnTapStar()
    {
        // No second callback is passed, so StandardPopup hides its second button and centers the
        // OK button.
        StandardPopup.Deploy( "LEGEND STAR"
                                    , "Sonny is meant to be won with strategy and planning. The Legend star marks playthroughs that haven't yet used any Training."
                                    , "OK"
                                    , KJPopUp.Back
                                    , string.Empty);
    }

    public void OnToogleResolution()
    {
        ScreenPopup.Deploy();
    }

    public void OnSoundValueChange()
    {
        // Called as the slider moves; the slider's value is passed straight to the audio manager.
        KJCanary.Singleton.ChangeSoundEffectsVolume(soundSlider.value);
    }

    public void OnMusicValueChange()
    {
        KJCanary.Singleton.ChangeMusicVolume(musicSlider.value);
    }
}

/*
 * Opens the settings popup from the Map with Escape and checks that each control changes engine or
 * game state and that chosen values last across a Restart. The display test narrows the resolution
 * list and picks a save slot before opening, and restores the list in finally so later tests see
 * the full set. The message popup tests deploy popups directly with labels, callbacks and colours,
 * then check the layout and which callback a press runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The settings and display popups, and the message popups (StandardPopup, StatInfoPopup).</summary>
public class PopupTests : GameTest
{

    static SettingsPopup OpenSettings()
    {
        Run("tick 30");
        Load("Map");
        // Escape on the Map with no popup showing opens the settings.
        Run("key Escape", "tick 2");
        return Live<SettingsPopup>();
    }

    [Fact]
    public void SlidersChangeTheVolumesAndTheyAreKeptAcrossRestarts()
    {
        SettingsPopup settings = OpenSettings();
        Field<Slider>(settings, "soundSlider").value = 0.3f;
        Field<Slider>(settings, "musicSlider").value = 0.6f;
        // Setting the slider values alone does not apply them; the change handlers are called to
        // push them into the audio state.
        Run("call SettingsPopup.OnSoundValueChange", "call SettingsPopup.OnMusicValueChange");
        Assert.Equal(0.3f, KJCanary.Singleton.SoundEffectData.volume);
        Assert.Equal(0.6f, KJCanary.Singleton.MasterMusicVolume);
        // After a Restart the reopened sliders show the kept values.
        Restart();
        settings = OpenSettings();
        Assert.Equal(0.3f, Field<Slider>(settings, "soundSlider").value);
        Assert.Equal(0.6f, Field<Slider>(settings, "musicSlider").value);
        AssertNoErrors();
    }

    [Fact]
    public void FpsTogglesBetween30And60AndLegendStarShowsOnlyWithAStar()
    {
        SettingsPopup settings = OpenSettings();
        // From the default the first toggle sets 30 fps; the second returns to 60 and stores it in
        // the profile.
        Run("call SettingsPopup.OnToggleFPS", "tick 1");
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Contains("text: FPS: 30", Shown());
        Run("call SettingsPopup.OnToggleFPS", "tick 1");
        Assert.Equal(60, Profile.Singleton.fps);
        Assert.Equal(60, Application.targetFrameRate);

        // The star shows in the default state. After trainingCount is set to 0 and the popup
        // reopens it is hidden.
        Assert.True(Field<GameObject>(settings, "starHolder").activeSelf);
        Run("call SettingsPopup.OnTapStar", "tick 1");
        Assert.Contains("text: LEGEND STAR", Shown());
        // button1 closes the star's message and leaves the same settings popup instance live.
        Press(Field<KJMenuButton>(Live<StandardPopup>(), "button1"));
        Run("tick 1");
        Assert.Same(settings, Live<SettingsPopup>());

        // Settings close before trainingCount changes, so the Escape below builds a fresh popup
        // that reads the new count.
        Run("call MenuScene.ClosePopUp", "tick 1");
        Profile.Singleton.trainingCount = 0;
        Run("key Escape", "tick 1");
        Assert.False(Field<GameObject>(Live<SettingsPopup>(), "starHolder").activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void SceneJumpsClosePopupAndFadeAndExitQuits()
    {
        // Each pair is a settings handler and its scene. One tick after the call no popup is
        // showing, and the scene loads within 90 ticks.
        string[][] jumps =
        {
            new[] { "OnExitToMenu", "Splash" }, new[] { "OnCredit", "Credit" }, new[] { "OnAchievement", "Achievement" },
            new[] { "OnCinematics", "CinematicSelect" }, new[] { "OnComic", "Comic" },
        };
        foreach (string[] jump in jumps)
        {
            OpenSettings();
            Run("call SettingsPopup." + jump[0], "tick 1");
            Assert.False(KJPopUp.Singleton.IsShowing);
            Run("tick 90");
            Assert.Equal(jump[1], Application.loadedLevelName);
        }
        // Set by OnComic, the last jump run.
        Assert.True(Profile.Singleton.globalManager.playAllComic);
        OpenSettings();
        Run("call SettingsPopup.OnExit");
        Assert.True(Game.QuitRequested);
    }

    [Fact]
    public void DisplayTogglesAndResolutionsApplyAndAreSavedAndTooWideOnesAreRed()
    {
        Resolution[] screen = EngineHost.Resolutions;
        try
        {
            // Keeps only resolutions up to 1366 wide; the full list is saved in screen and put
            // back in finally.
            EngineHost.Resolutions = screen.Where(r => r.width <= 1366).ToArray();
            // Played in slot 3 (the Map saves it there): the display settings are one set for the whole game.
            Profile.Singleton.UDID = "SN3_";
            OpenSettings();
            Run("call SettingsPopup.OnToogleResolution", "tick 2");
            ScreenPopup popup = Live<ScreenPopup>();
            for (int i = 0; i < 5; i++)
            {
                KJMenuButton b = popup.resulutionBtns[i];
                bool tooWide = i >= 3;   // 1440 and 1920 are wider than 1366
                Assert.Equal(!tooWide, b.ButtonCore.enabled);
                Assert.Equal(tooWide, b.buttonGraphic.sprite == Field<Sprite>(popup, "redButtonSprite"));
                Assert.Equal(tooWide ? Formula.redFirstColor : Color.white, b.bodyText.GetComponent<GradientColor>().firstColor);
            }
            Assert.Contains("text: 960 X 600", Shown());
            // A fresh install starts on "full screen" (DataController's default) in a 1024 X 576 window.
            Assert.Contains("text: DISPLAY MODE: FULL SCREEN", Shown());
            // Resolution1 picks 960 X 600. In the same tick the mode toggles to windowed and
            // camera shake turns off.
            Run("call ScreenPopup.Resolution1", "call ScreenPopup.OnToogleResolution", "call ScreenPopup.OnToogleCameraShake", "tick 1");
            Assert.Equal(960, Screen.width);
            Assert.Equal(600, Screen.height);
            Assert.False(Screen.fullScreen);
            string shown = Shown();
            Assert.Contains("text: DISPLAY MODE: WINDOWED", shown);
            Assert.Contains("text: CAM SHAKE: OFF", shown);
            Assert.False(AchievementManager.Singleton.enableShaking);

            // After a Restart, windowed mode and shake-off are still set: a shake leaves the
            // camera still, and the size stays 960 X 600.
            Restart();
            Run("tick 1");
            Assert.False(AchievementManager.Singleton.fullScreen);
            Assert.False(AchievementManager.Singleton.enableShaking);
            Vector3 still = Camera.main.transform.localPosition;
            KJCamera.Shake(30, KJCamera.ShakeAxis.Y, 0.95f, 0.85f);
            Run("tick 5");
            Assert.Equal(still, Camera.main.transform.localPosition);
            Assert.Equal(960, Screen.width);
            Assert.Equal(600, Screen.height);
            AssertNoErrors();
        }
        finally
        {
            EngineHost.Resolutions = screen;
        }
    }

    [Fact]
    public void StandardPopupUpperCasesHeaderAlignsBodyByLengthAndColoursItsButtons()
    {
        Run("tick 30");
        int pressed = 0;
        // A short body is centred. With an empty second label and no action, button2 is hidden and
        // button1 sits at x 0.
        StandardPopup.Deploy("Note", "Short.", "OK", () => pressed += 1, string.Empty, null, StandardPopup.ButtonColor.Green);
        Run("tick 1");
        StandardPopup p = Live<StandardPopup>();
        Assert.Equal("NOTE", Field<Text>(p, "headerField").text);
        Assert.Equal(TextAnchor.MiddleCenter, Field<Text>(p, "bodyField").alignment);
        KJMenuButton b1 = Field<KJMenuButton>(p, "button1"), b2 = Field<KJMenuButton>(p, "button2");
        Assert.Equal(0f, b1.transform.localPosition.x);
        Assert.False(b2.gameObject.activeSelf);
        Assert.Equal(Field<Sprite>(p, "greenButtonSprite"), b1.buttonGraphic.sprite);
        Assert.Equal(Formula.greenFirstColor, b1.bodyText.GetComponent<GradientColor>().firstColor);
        Press(b1);
        Assert.Equal(1, pressed);

        // A 100-character body is left aligned, and each button takes its own colour. Pressing
        // button2 runs the YES callback, so pressed reaches 1 + 100 = 101.
        StandardPopup.Deploy("Long", new string('x', 100), "NO", () => pressed += 10, "YES", () => pressed += 100,
            StandardPopup.ButtonColor.Red, StandardPopup.ButtonColor.Yellow);
        Run("tick 1");
        p = Live<StandardPopup>();
        Assert.Equal(TextAnchor.MiddleLeft, Field<Text>(p, "bodyField").alignment);
        b1 = Field<KJMenuButton>(p, "button1");
        b2 = Field<KJMenuButton>(p, "button2");
        Assert.True(b2.gameObject.activeSelf);
        Assert.Equal(Field<Sprite>(p, "redButtonSprite"), b1.buttonGraphic.sprite);
        Assert.Equal(Formula.yellowFirstColor, b2.bodyText.GetComponent<GradientColor>().firstColor);
        Press(b2);
        Assert.Equal(101, pressed);
        AssertNoErrors();
    }

    [Fact]
    public void StatInfoPopupShowsHeaderAndHidesButtonsWithoutActions()
    {
        Run("tick 30");
        int pressed = 0;
        // The header keeps its case here, and with two actions button2 runs the second one, making
        // pressed 10.
        StatInfoPopup.Deploy("Power", "body", "A", () => pressed += 1, "B", () => pressed += 10);
        Run("tick 1");
        StatInfoPopup p = Live<StatInfoPopup>();
        Assert.Equal("Power", Field<Text>(p, "headerField").text);
        Press(Field<KJMenuButton>(p, "button2"));
        Assert.Equal(10, pressed);

        // With one action button1 is centred and button2 hidden. With none, button1 is hidden as
        // well.
        StatInfoPopup.Deploy("Power", "body", "A", () => pressed += 1);
        Run("tick 1");
        p = Live<StatInfoPopup>();
        Assert.Equal(0f, Field<KJMenuButton>(p, "button1").transform.localPosition.x);
        Assert.False(Field<KJMenuButton>(p, "button2").gameObject.activeSelf);

        StatInfoPopup.Deploy("Power", "body");
        Run("tick 1");
        Assert.False(Field<KJMenuButton>(Live<StatInfoPopup>(), "button1").gameObject.activeSelf);
        AssertNoErrors();
    }
}

/*
 * Covers start-up: what Splash shows and applies, and how a tap on Splash branches on whether it
 * is ready and whether a saved slot exists. It also checks that the core survives scene loads and
 * that settings and achievement progress persist across Restart.
 */
using UnityEngine;
using Xunit;

/// <summary>The game builds and starts (Splash) and the start screen's rules.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void SplashShowsVersionPlaysMusicAndAppliesDefaultResolution()
    {
        // The ticks let Splash finish starting before the text dump is taken.
        string shown = Run("tick 120", "show");
        Assert.Contains("scene: Splash", shown);
        Assert.Contains("text: Version 1.6.8", shown);
        Assert.Contains("audio: Overworld2", shown);
        Assert.Equal(1024, Screen.width);
        Assert.Equal(576, Screen.height);
        Assert.False(Screen.fullScreen);
        AssertNoErrors();
    }

    [Fact]
    public void TapOnFreshInstallStartsNewGameInComic()
    {
        Run("tick 30", "call SplashScene.OnPress", "tick 120");
        Assert.Equal("Comic", Application.loadedLevelName);
        Assert.Equal("Comic1", Profile.Singleton.globalManager.comicPanel);
        AssertNoErrors();
    }

    [Fact]
    public void TapBeforeReadyDoesNothing()
    {
        // The press comes before any ticks, when Splash is not yet ready, so no scene change
        // follows.
        Run("call SplashScene.OnPress", "tick 120");
        Assert.Equal("Splash", Application.loadedLevelName);
    }

    [Fact]
    public void CoreIsSetUpOnceAcrossSceneLoads()
    {
        Run("tick 30");
        // The transitioner is held across two loads. Same and Single together show that no second
        // transitioner was created.
        KJTransitioner first = KJCore.Singleton.Transitioner;
        Load("Map");
        Load("Splash");
        Assert.Same(first, KJCore.Singleton.Transitioner);
        Assert.Single(Game.Live(typeof(KJTransitioner)));
        AssertNoErrors();
    }

    [Fact]
    public void TapWithASavedSlotGoesToLoad()
    {
        // Only the last slot holds data.
        Run("tick 30");
        // Setting the UDID and then loading Map saves the profile under that slot, so after
        // Restart Splash finds saved data and leads to Load.
        Profile.Singleton.UDID = "SN3_";
        Load("Map");
        Restart();
        Run("tick 30", "call SplashScene.OnPress", "tick 120");
        Assert.Equal("Load", Application.loadedLevelName);
        AssertNoErrors();
    }

    [Fact]
    public void StoredSettingsAreAppliedOnNextStart()
    {
        // Opens video settings, picks the third resolution and closes the popup, which stores the
        // choice. The damage event of 20000 is reported so the Impact achievement can be checked
        // after Restart.
        Run("tick 30", "call SplashScene.VideoSettings", "call ScreenPopup.Resolution3", "call KJPopUp.Close");
        KJSingleton<AchievementManager>.Singleton.EventDamage(20000);
        Restart();
        Run("tick 30");
        // The third resolution reads back as 1440 by 810 after the restart.
        Assert.Equal(1440, Screen.width);
        Assert.Equal(810, Screen.height);
        // Full screen is on when no setting was stored before.
        Assert.True(Screen.fullScreen);
        Assert.True(KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.GetAchievementData("Impact").isCompleted);
        AssertNoErrors();
    }
}

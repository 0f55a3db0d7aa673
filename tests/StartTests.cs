using UnityEngine;
using Xunit;

/// <summary>The game builds and starts (Splash) and the start screen's rules.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void SplashShowsVersionPlaysMusicAndAppliesDefaultResolution()
    {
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
        Run("call SplashScene.OnPress", "tick 120");
        Assert.Equal("Splash", Application.loadedLevelName);
    }
}

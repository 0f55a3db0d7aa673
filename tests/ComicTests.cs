/*
 * Checks the Comic scene on each path into it: a new game from Splash, LoadToNextFight, the
 * settings popup's play-all, and a preset end page. Each test sets globalManager.comicPanel or
 * Profile fields, reaches Comic, then uses ticks or ComicScene.OnTap to move on. Private
 * serialized fields of ComicFlash and ComicDialog are read through Scenes.Get. The assertions
 * check timing, what `show` prints, and the next scene and story script.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Comic scene: the page named by globalManager.comicPanel, its parts, and where it goes next.</summary>
public class ComicTests : GameTest
{
    static void NewGame()
    {
        // Pressing Splash after the boot ticks starts a new game, which opens the first comic
        // page.
        Run("tick 30", "call SplashScene.OnPress", "tick 60");
        Assert.Equal("Comic", Application.loadedLevelName);
    }

    [Fact]
    public void NewGamePageTypesFlashesPopsPlaysThenGoesToTheFightsStartStory()
    {
        NewGame();
        Image flash = (Image)Scenes.Get(Live<ComicFlash>(), "image");
        Text dialog = (Text)Scenes.Get(Live<ComicDialog>(), "dialogueField");
        Assert.False(flash.gameObject.activeSelf);
        // The popper starts at zero scale and reaches full scale by tick 60.
        Assert.Equal(Vector3.zero, Live<ComicTextPopper>().transform.localScale);
        Run("tick 30");
        // Typing out: part of the page's line, then all of it.
        Assert.True(dialog.text.Length > 0 && dialog.text.Length < "It all starts here.".Length, dialog.text);
        Run("tick 30");
        Assert.Equal("It all starts here.", dialog.text);
        Assert.True(flash.gameObject.activeSelf);
        Assert.Equal(Vector3.one, Live<ComicTextPopper>().transform.localScale);
        string shown = Shown();
        Assert.Contains("audio: RadioSong", shown);
        Assert.Contains("audio: BG_Z1", shown);
        // The page's voice-over runs on some live AudioSource, not necessarily on the Canary.
        Assert.Contains(Game.Live(typeof(AudioSource)).Cast<AudioSource>(), s => s.clip != null && s.clip.name == "Comic1_VO");

        // Its terminate time (10 s) ends the page: this fight's start story plays, then combat.
        Run("tick 450");
        // After 450 ticks the page is still showing; the extra 150 ticks let it end and fade to
        // Story.
        Assert.Equal("Comic", Application.loadedLevelName);
        Run("tick 150");
        Assert.Equal("Story", Application.loadedLevelName);
        // The story script of this fight's start story.
        Assert.Equal("Z1_0_1", Profile.Singleton.globalManager.storyScript);
        Assert.Contains("text: Patient Zero", Shown());
        AssertNoErrors();
    }

    [Fact]
    public void TapOnAFightPageWithNoStartStoryGoesStraightToCombat()
    {
        Run("tick 30");
        Profile.Singleton.fightMaxId = 1;
        // With fightMaxId 1 this opens the comic page for that fight; a tap then skips any story.
        Profile.Singleton.LoadToNextFight();
        Run("tick 90", "call ComicScene.OnTap", "tick 90");
        Assert.Equal("Combat", Application.loadedLevelName);
        AssertNoErrors();
    }

    [Fact]
    public void PlayAllComicShowsEveryPageInOrderThenReturnsToTheMap()
    {
        Run("tick 30");
        Load("Map");
        Run("call SettingsPopup.Deploy", "tick 10", "call SettingsPopup.OnComic", "tick 90");
        Assert.Equal("Comic", Application.loadedLevelName);
        // The opening, each zone's start comic, then the ending, one page a tap.
        var pages = new System.Collections.Generic.List<string> { Profile.Singleton.globalManager.comicPanel };
        // The cap of 20 stops the loop if the scene never leaves Comic.
        while (Application.loadedLevelName == "Comic" && pages.Count < 20)
        {
            Run("call ComicScene.OnTap", "tick 90");
            pages.Add(Profile.Singleton.globalManager.comicPanel);
        }
        var expected = new System.Collections.Generic.List<string> { "Comic1" };
        // Zones whose start_comic_id is "NULL" have no page in the sequence.
        expected.AddRange(ZonePool.Singleton.zoneList.Select(z => z.start_comic_id).Where(id => id != "NULL"));
        expected.Add("EndZone1");
        // The loop also records comicPanel after the last tap leads back to the Map, so only the
        // first expected.Count pages are compared.
        Assert.Equal(expected, pages.Take(expected.Count));
        Assert.Equal("Map", Application.loadedLevelName);
        // Play-all mode is switched off once the sequence ends.
        Assert.False(Profile.Singleton.globalManager.playAllComic);
        AssertNoErrors();
    }

    [Fact]
    public void TapOnAnEndPageGoesToItsEndScene()
    {
        Run("tick 30");
        // Set before loading, so the Comic scene opens on this end page.
        Profile.Singleton.globalManager.comicPanel = "EndZone1";
        Load("Comic");
        Run("call ComicScene.OnTap", "tick 90");
        Assert.Equal("Legend", Application.loadedLevelName);
        AssertNoErrors();
    }
}

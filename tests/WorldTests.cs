/*
 * Tests the World map, the credits roll, and the Legend and Landing scenes. The constructor lets
 * the core start before each test. Click presses a zone button through its KJButtonCore and waits
 * long enough for any scene change. Tests check scene names, the profile's zone fields,
 * PlayerPrefs and scene component fields read by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The World map (WorldScene + MapButton), the credits roll (CreditScene + pooled Credit), Legend and Landing.</summary>
public class WorldTests : GameTest
{
    public WorldTests()
    {
        Run("tick 30");
    }

    // A zone button's click, as the pointer gives it (a running tutorial locks input to its target).
    static void Click(int button)
    {
        // The handler is called directly with an event built on a null event system. The 90 ticks
        // leave time for a scene fade.
        Live<MapButton>(button).GetComponent<KJButtonCore>().OnPointerClick(new PointerEventData(null));
        Run("tick 90");
    }

    [Fact]
    public void SavesWorldSceneAndOpensOnlyReachedZones()
    {
        Profile.Singleton.zoneMaxId = 2;
        Load("World");
        // Opening World stores it as the saved scene under the UDID followed by tSaveScene.
        Assert.Equal("World", PlayerPrefs.GetString(Profile.Singleton.UDID + "tSaveScene", ""));
        // Button i opens zone i + 1 and is labelled with its name.
        Assert.Contains("text: " + ZonePool.Singleton.zoneList[3].name, Shown());
        // With zoneMaxId 2, button 2 would open zone 3, which is not reached, so nothing happens
        // and zoneId stays 0. Button 1 opens zone 2 and leads to Map.
        Click(2);
        Assert.Equal("World", Application.loadedLevelName);
        Assert.Equal(0, Profile.Singleton.zoneId);
        Click(1);
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.Equal(2, Profile.Singleton.zoneId);
        AssertNoErrors();
    }

    [Fact]
    public void NewestZonePlaysStartComicOnceAfterZoneChangeTutorial()
    {
        // The last zone's boss was beaten: zone 8 is the newest.
        Profile p = Profile.Singleton;
        p.zoneMaxId = 8;
        p.unlockNewZone = true;
        Load("World");
        WorldScene world = Live<WorldScene>();
        // The back button stays hidden while the newest zone waits to be entered, and Escape does
        // not leave World.
        Assert.False(((GameObject)Scenes.Get(world, "backButton")).activeSelf);
        Assert.True(TutorialController.Singleton.TutorialInProgress);
        Run("key Escape", "tick 90");
        Assert.Equal("World", Application.loadedLevelName);

        // Button 7 opens zone 8. Entering it completes EnterZone8, clears unlockNewZone and plays
        // zone 8's start comic, which must not be the string NULL.
        Click(7);
        Assert.Equal("Comic", Application.loadedLevelName);
        Assert.True(p.tutorialManager.CheckTutorial("EnterZone8"));
        Assert.NotEqual("NULL", p.globalManager.comicPanel);
        Assert.Equal(ZonePool.Singleton.zoneList[8].start_comic_id, p.globalManager.comicPanel);
        Assert.False(p.unlockNewZone);

        // Winning the zone's last fight moves progress past the last zone (zoneMaxId 9).
        p.fightId = p.fightMaxId = p.Zone.Length - 1;
        p.IncreaseProgress();
        Assert.Equal(9, p.zoneMaxId);
        Load("World");
        Assert.True(((GameObject)Scenes.Get(Live<WorldScene>(), "backButton")).activeSelf);
        Assert.False(TutorialController.Singleton.TutorialInProgress);
        // With progress past zone 8, the same button opens Map directly, with no comic.
        Click(7);
        Assert.Equal("Map", Application.loadedLevelName);
        AssertNoErrors();
    }

    [Fact]
    public void EscapeReturnsToMap()
    {
        Load("World");
        Run("key Escape", "tick 90");
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void RollListsRolesTopToBottomScrollsAndEndsOnMap()
    {
        Load("Credit");
        string shown = Shown();
        Assert.Contains("audio: RadioSong", shown);
        CreditScene scene = Live<CreditScene>();
        List<Credit> blocks = (List<Credit>)Scenes.Get(scene, "creditList");
        // The roll holds 17 blocks.
        Assert.Equal(17, blocks.Count);
        // Each block sits below the one before by 100 plus 40 per name of that one.
        float y = 0f;
        // Example: a first block with two names puts the second block at -180, which is 100 + 2 ×
        // 40.
        foreach (Credit block in blocks)
        {
            Assert.Equal(y, block.transform.localPosition.y);
            Assert.Contains("text: " + block.name + "\n", shown);
            // Each block's names appear in one text, joined by a backslash and n.
            Assert.Contains("text: " + string.Join("\\n", block.names) + "\n", shown);
            y -= 100f + 40f * block.names.Count;
        }

        // The holder rises 40 a second from -300 until it passes the last offset + 300.
        Transform holder = ((GameObject)Scenes.Get(scene, "holder")).transform;
        float before = holder.localPosition.y;
        // At 60 ticks a second, 60 ticks raise the holder by 40, checked to one decimal place.
        Run("tick 60");
        Assert.Equal(before + 40f, holder.localPosition.y, 1);
        // Ticks left until the holder reaches -y + 300: the distance over 40 per second, times 60.
        // For example, 100 units left gives 150 ticks. Ten ticks short of that the roll is still
        // on, and 90 more reach Map.
        int left = Mathf.CeilToInt((-y + 300f - holder.localPosition.y) / 40f * 60f);
        Run("tick " + (left - 10));
        Assert.Equal("Credit", Application.loadedLevelName);
        Run("tick 90");
        Assert.Equal("Map", Application.loadedLevelName);
        AssertNoErrors();
    }

    [Fact]
    public void EscapeEndsRollAtOnce()
    {
        Load("Credit");
        Run("key Escape", "tick 90");
        Assert.Equal("Map", Application.loadedLevelName);
        AssertNoErrors();
    }

    [Fact]
    public void LegendPlaysRadioSongAndTapOrEscapeGoesToCredits()
    {
        Load("Legend");
        Assert.Contains("audio: RadioSong", Shown());
        // Escape is ignored while a popup shows.
        StandardPopup.Deploy("Hi", "There");
        Run("key Escape", "tick 90");
        Assert.Equal("Legend", Application.loadedLevelName);
        KJPopUp.Close();
        // With the popup closed, Escape leads to Credit. A tap on a fresh Legend does the same.
        Run("key Escape", "tick 90");
        Assert.Equal("Credit", Application.loadedLevelName);
        Load("Legend");
        Live<LegendScene>().OnTap();
        Run("tick 90");
        Assert.Equal("Credit", Application.loadedLevelName);
        AssertNoErrors();
    }

    [Fact]
    public void LandingSetsUpProfileAndPopupsAndStartGoesToMap()
    {
        UnitManager before = Profile.Singleton.unitManager;
        Load("Landing");
        // Landing builds a new unit manager, so the reference held before the load is no longer
        // the profile's. It also creates the KJPopUp object.
        Assert.NotSame(before, Profile.Singleton.unitManager);
        Assert.NotNull(GameObject.Find("KJPopUp"));
        Live<LandingScene>().OnPressStart();
        Run("tick 90");
        Assert.Equal("Map", Application.loadedLevelName);
        AssertNoErrors();
    }
}

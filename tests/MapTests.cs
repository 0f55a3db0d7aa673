/*
 * Opens the Map at chosen zone and fight progress, then checks the lock state of its menu buttons,
 * the notification badges, the zone progress bar, the music and where each menu action leads.
 * OpenMap sets the furthest zone, the current zone and the furthest fight before loading, so every
 * check sees a scene built from that progress. Tests that need other state set it before calling
 * OpenMap. Scene changes are checked after 90 ticks of the fade.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Map screen (MapScene) and its menu (MenuScene).</summary>
public class MapTests : GameTest
{


    /// <summary>
    /// Reads a named KJButtonCore field from the live MapScene.
    /// </summary>
    static KJButtonCore Button(string name)
    {
        return Field<KJButtonCore>(Live<MapScene>(), name);
    }

    // A locked button is disabled and shows the lock graphic on its second image.
    static bool IsLocked(string name)
    {
        // The assertion ties "disabled" to the lock sprite on the second Image found under the
        // button, so a button locked one way but not the other fails the test.
        KJButtonCore b = Button(name);
        Image icon = b.GetComponentsInChildren<Image>()[1];
        Assert.Equal(!b.enabled, icon.sprite != null && icon.sprite.name == "bLock");
        return !b.enabled;
    }

    /// <summary>
    /// The six menu buttons checked together, and the four badge holders whose active flag is the
    /// badge itself.
    /// </summary>
    static readonly string[] Buttons = { "itemButton", "shopButton", "mapButton", "trainingButton", "partyButton", "skillButton" };
    static readonly string[] Badges = { "skillNotifHolder", "itemNotifHolder", "trainNotifHolder", "shopNotifHolder" };

    static bool Badge(string holder)
    {
        return Field<GameObject>(Live<MapScene>(), holder).activeSelf;
    }

    static void OpenMap(int zoneMax, int zone, int fightMax)
    {
        // Progress is set after the first tick and before the Map loads. The 60 ticks after
        // loading let the scene build before checks.
        Run("tick 30");
        P.zoneMaxId = zoneMax;
        P.zoneId = zone;
        P.fightMaxId = fightMax;
        Load("Map");
        Run("tick 60");
    }

    [Fact]
    public void MapSavesShowsZoneProgressLocksEarlyButtonsAndPlaysItsMusic()
    {
        // At zone 0 with fight max 2 every button is locked, no badge shows, and the bar is two
        // fights full.
        OpenMap(0, 0, 2);
        Assert.Equal("Map", PlayerPrefs.GetString(P.UDID + "tSaveScene", ""));
        string shown = Shown();
        Assert.Contains("text: " + P.Zone.name, shown);
        Assert.Contains("audio: Overworld2", shown);
        Assert.Contains("audio: BG_Z1", shown);
        KJBar bar = Field<KJBar>(Live<MapScene>(), "zoneBar");
        int fights = P.Zone.fightList.Count;
        // One part per fight: a divider between each two.
        Assert.Equal(fights - 1, bar.segmentHolder.transform.childCount);
        // With fight max 2 the bar fills 2 of the zone's fight parts; for 8 fights that is 0.25 of
        // maxWidth.
        Assert.Equal(2f / fights, bar.mainBar.rectTransform.rect.width / bar.maxWidth, 2);
        // The bar's graphic carries its gradient's green.
        Assert.True(bar.mainBar.color.g > 0.5f && bar.mainBar.color.r < 0.5f);
        Assert.All(Buttons, b => Assert.True(IsLocked(b), b));
        Assert.DoesNotContain(Badges, Badge);
        // A locked button does nothing.
        Run("click KJButtonCore 0", "tick 90");
        Assert.Equal("Map", Application.loadedLevelName);
        AssertNoErrors();
    }

    [Fact]
    public void ProgressUnlocksButtonsAndBadgesFollowTheirRules()
    {
        Run("tick 30");
        // Player level 2, three ability points, losing streak 3, a new shop item in the inventory
        // and zone 1 reached together unlock all six buttons and light all four badges.
        P.unitManager.Player.level = 2;
        P.abilityPoints = 3;
        P.losingStreak = 3;
        Item item = new Item(ShopPool.Singleton.itemShopDic[0][0]);
        item.isNew = true;
        P.itemManager.AddToInventory(item);
        OpenMap(1, 1, 2);
        Assert.All(Buttons, b => Assert.False(IsLocked(b), b));
        Assert.True(Badges.All(Badge));
        // The skill badge shows the point count and the item badge the number of new items.
        Assert.Equal("3", Field<Text>(Live<MapScene>(), "skillNotif").text);
        Assert.Equal("1", Field<Text>(Live<MapScene>(), "itemNotif").text);
        Assert.Contains("audio: BG_Z2", Shown());
        AssertNoErrors();
    }

    [Fact]
    public void ClearedZoneFillsBarWhilePartyStaysLockedThroughFightOneOfZoneTwo()
    {
        // Back in zone 1 after reaching fight 1 of zone 2; no star left, a long losing streak.
        P.trainingCount = 0;
        P.losingStreak = 5;
        OpenMap(1, 0, 1);
        KJBar bar = Field<KJBar>(Live<MapScene>(), "zoneBar");
        // With zone max 1 and current zone 0 the shown zone is cleared, so the bar is full even
        // though fight max is 1.
        Assert.Equal(1f, bar.mainBar.rectTransform.rect.width / bar.maxWidth, 2);
        Assert.True(IsLocked("partyButton"));
        Assert.False(IsLocked("itemButton") || IsLocked("mapButton"));
        // The new shop counts only in the furthest zone; training's badge needs a star.
        Assert.False(Badge("shopNotifHolder") || Badge("trainNotifHolder"));
        AssertNoErrors();
    }

    [Fact]
    public void PlayGoesThroughTheFightsStartStoryToCombat()
    {
        OpenMap(0, 0, 0);
        // Fight 0 has a start script, so Play goes to Story with that script. Calling onStoryDone
        // then leads to a normal Combat, not training.
        Run("call MenuScene.OnPressPlay", "tick 90");
        Assert.Equal("Story", Application.loadedLevelName);
        Assert.Equal(P.Fight.startScript, P.globalManager.storyScript);
        P.globalManager.onStoryDone();
        Run("tick 90");
        Assert.Equal("Combat", Application.loadedLevelName);
        Assert.False(P.globalManager.isTraining);
    }

    [Fact]
    public void PlayWithoutStartStoryGoesStraightToCombatAndOnClearedZoneToTraining()
    {
        OpenMap(0, 0, 1);
        // Fight 1 has no start script, so Play loads Combat directly and fightId follows fight
        // max.
        Assert.Null(P.Zone.fightList[1].startScript);
        Run("call MenuScene.OnPressPlay", "tick 90");
        Assert.Equal("Combat", Application.loadedLevelName);
        Assert.Equal(1, P.fightId);

        // On a cleared zone with training learnt, Play starts a fight from the zone's train list
        // in training mode and resets the losing streak to 0.
        P.hasLearntTraining = true;
        P.losingStreak = 4;
        OpenMap(1, 0, 0);
        Run("call MenuScene.OnPressPlay", "tick 90");
        Assert.Equal("Combat", Application.loadedLevelName);
        Assert.True(P.globalManager.isTraining);
        Assert.Equal(0, P.losingStreak);
        Assert.Contains(P.Fight, P.Zone.trainList);
        AssertNoErrors();
    }

    [Fact]
    public void TrainingExplainsOnceThenIsLockedBeforeZoneTwo()
    {
        // Before training is learnt the first press explains it. TRAIN marks it learnt and then
        // shows LOCKED, since zone 2 is not reached. A later press shows LOCKED directly and stays
        // on the Map.
        OpenMap(0, 0, 3);
        Run("call MenuScene.OnPressFarm", "tick 2");
        string shown = Shown();
        Assert.Contains("popup: StandardPopup", shown);
        Assert.Contains("text: TRAINING", shown);
        // TRAIN: the popup's second button.
        Press(Field<KJMenuButton>(Live<StandardPopup>(), "button2"));
        Run("tick 2");
        shown = Shown();
        Assert.Contains("text: LOCKED", shown);
        Assert.True(P.hasLearntTraining);
        Run("call MenuScene.ClosePopUp", "call MenuScene.OnPressFarm", "tick 2");
        Assert.Contains("text: LOCKED", Shown());
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void MenuButtonsFadeToTheirScenesAndShopClearsItsBadge()
    {
        // Each pair is a MenuScene handler and the scene it should load. The Map is reopened for
        // every pair because the previous jump left it.
        string[][] jumps =
        {
            new[] { "OnPressItem", "Inventory" }, new[] { "OnPressAbility", "AbilityTree" }, new[] { "OnPressParty", "Party" },
            new[] { "OnPressWorld", "World" }, new[] { "BackToSplash", "Splash" }, new[] { "OnPressShop", "Shop" },
        };
        foreach (string[] jump in jumps)
        {
            OpenMap(1, 1, 3);
            Run("call MenuScene." + jump[0], "tick 90");
            Assert.Equal(jump[1], Application.loadedLevelName);
        }
        // OnPressShop runs last; it clears the new-shop flag and stores "False" under the slot's
        // key.
        Assert.False(P.newShop);
        Assert.Equal("False", PlayerPrefs.GetString(P.UDID + "tNewShop", ""));
        AssertNoErrors();
    }

    [Fact]
    public void SaveAndLoadOpenTheSlotPopupAndEscapeOpensSettingsOnlyWithoutPopup()
    {
        OpenMap(0, 0, 0);
        // Escape pressed while the Save popup is open opens no settings popup.
        Run("call MenuScene.OnSave", "tick 2", "key Escape");
        Assert.Equal("Save", Field<Text>(Live<SavePopUp>(), "header").text);
        Assert.Empty(Game.Live(typeof(SettingsPopup)));
        Run("call MenuScene.ClosePopUp", "call MenuScene.OnLoad", "tick 2");
        Assert.Equal("Load", Field<Text>(Live<SavePopUp>(), "header").text);
        // Once the popup is closed, the same Escape opens the settings.
        Run("call MenuScene.ClosePopUp", "tick 2", "key Escape");
        Assert.Contains("popup: SettingsPopup", Shown());
        AssertNoErrors();
    }
}

/*
 * Builds saved profiles by switching the slot prefix and loading a scene that saves, then checks
 * the Load screen's three plates, picking a slot, resetting one and the Map's Save/Load popup.
 * PlayerPrefs keys start with SN1_, SN2_ or SN3_ for the three slots. The last test fills many
 * parts of a profile, restarts, loads it back through the Splash and Load screens and compares
 * every encoded part.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Save slots: the Load scene, the Map's Save/Load popup and the profile kept between runs.</summary>
public class SaveTests : GameTest
{
    // A plate's zone and detail lines, as the player reads them.
    static string Plate(int i)
    {
        // Joins the plate's Text children with " | ", so an empty slot with a blank detail reads
        // "EMPTY | ".
        return string.Join(" | ", Live<SaveLoadPlate>(i).GetComponentsInChildren<Text>().Select(t => t.text));
    }

    static string Preview(int zoneMaxId, int fightMaxId, int level, int gold)
    {
        // The fight number is shown one-based, so fight max 1 reads "FIGHT 2".
        return KJSingleton<ZonePool>.Singleton.zoneList[zoneMaxId].name + " | FIGHT " + (fightMaxId + 1) + "   LEVEL " + level + "   $" + gold;
    }

    [Fact]
    public void LoadScenePickResumesSavedSceneOrStartsNextFight()
    {
        // Slot 1: a new profile saved by the Map; slot 2: one fight won, saved by the World map.
        Run("tick 30");
        Load("Map");
        // Slot 1 was just saved by the Map with a fresh profile (level 1, $100). The prefix then
        // moves to slot 2, which gains one fight and 250 gold and is saved by the World map.
        Profile.Singleton.UDID = "SN2_";
        Profile.Singleton.IncreaseProgress();
        Profile.Singleton.Gold = 250;
        Load("World");
        Load("Load");
        Assert.Equal(3, Game.Live(typeof(SaveLoadPlate)).Count());
        Assert.Equal(Preview(0, 0, 1, 100), Plate(0));
        Assert.Equal(Preview(0, 1, 1, 250), Plate(1));
        Assert.Equal("EMPTY | ", Plate(2));

        Profile before = Profile.Singleton;
        // Picking slot 2 replaces the profile object and resumes in World, the scene it was saved
        // from.
        Run("call SaveLoadPlate[1].OnPick", "tick 120");
        Assert.Equal("World", Application.loadedLevelName);
        Assert.NotSame(before, Profile.Singleton);
        Assert.Equal("SN2_", Profile.Singleton.UDID);
        Assert.Equal(1, Profile.Singleton.fightMaxId);
        Assert.Equal(250, Profile.Singleton.Gold);

        Load("Load");
        // Slot 1 was saved at the Map with no fight won, yet picking it goes to Comic with panel
        // Comic1.
        Run("call SaveLoadPlate[0].OnPick", "tick 120");
        Assert.Equal("Comic", Application.loadedLevelName);
        Assert.Equal("Comic1", Profile.Singleton.globalManager.comicPanel);
        Assert.Equal(0, Profile.Singleton.fightMaxId);
        AssertNoErrors();
    }

    [Fact]
    public void ResetClearsOnlyThatSlotsProgressAndRebuildsPlates()
    {
        Run("tick 30");
        Load("Map");
        Profile.Singleton.UDID = "SN3_";
        Load("Map");
        Load("Load");
        // Resetting plate 0 clears slot 1. Slot 2 was never saved here, and slot 3 keeps its data.
        Run("call SaveLoadPlate[0].OnReset", "tick 120");
        Assert.Equal("Load", Application.loadedLevelName);
        Assert.Equal("EMPTY | ", Plate(0));
        Assert.Equal("EMPTY | ", Plate(1));
        Assert.Equal(Preview(0, 0, 1, 100), Plate(2));
        // The removed key reads back as the default, -1 and null.
        Assert.Equal(-1, PlayerPrefs.GetInt("SN1_tHasData", -1));
        Assert.Null(PlayerPrefs.GetString("SN1_tUnitManager", null));
        // Settings and flags stay.
        Assert.NotNull(PlayerPrefs.GetString("SN1_tAchievementManager", null));
        Assert.NotNull(PlayerPrefs.GetString("SN1_tNewShop", null));
        AssertNoErrors();
    }

    [Fact]
    public void SavePopUpSavesToSlot2AndLoadsItBack()
    {
        Run("tick 30");
        Load("Map");
        // Progress and gold change on the default slot, then the Save popup writes them into slot
        // 2.
        Profile.Singleton.IncreaseProgress();
        Profile.Singleton.Gold = 777;
        Run("call MenuScene.OnSave", "tick 30");
        Assert.Contains("popup: SavePopUp", Shown());
        Assert.Contains("text: Save", Shown());
        Assert.Equal("EMPTY | ", Plate(1));
        // Picking a plate on the Save popup writes that slot, closes the popup and stays on the
        // Map.
        Run("call SaveLoadPlate[1].OnPick", "tick 120");
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.False(KJPopUp.Singleton.IsShowing);
        Assert.Equal(777, PlayerPrefs.GetInt("SN2_tGold", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("SN2_tFightMax", 0));
        Assert.Equal(Profile.Singleton.unitManager.Encode(), PlayerPrefs.GetString("SN2_tUnitManager", ""));

        // Spent after the save; loading slot 2 brings the saved profile back.
        Profile.Singleton.Gold = 5;
        Profile.Singleton.fightMaxId = 0;
        Run("call MenuScene.OnLoad", "tick 30");
        Assert.Contains("text: Load", Shown());
        Assert.Equal(Preview(0, 1, 1, 777), Plate(1));
        Run("call SaveLoadPlate[1].OnPick", "tick 120");
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.Equal(777, Profile.Singleton.Gold);
        Assert.Equal(1, Profile.Singleton.fightMaxId);
        AssertNoErrors();
    }

    [Fact]
    public void ProfileSavedInOneRunIsListedAndLoadedInTheNext()
    {
        // Every part is changed before any scene loads, and the Map load below saves it to slot 1.
        Profile p = Profile.Singleton;
        p.IncreaseProgress();
        p.Gold = 321;
        p.losingStreak = 2;
        p.trainingCount = 4;
        p.newShop = false;
        p.hasLearntUpgrade = true;
        p.hasLearntTraining = true;
        Profile.PlayerUnitProfile.GainXP(Profile.PlayerUnitProfile.MaxXP * 1.5f);
        p.unitManager.UnlockUnit("S2");
        Item blade = new Item("Z1_I1");
        blade.upgradeLevel = 2;
        Profile.Equipment[0] = blade;
        p.itemManager.AddToInventory(new Item("Z2_I3"));
        p.itemManager.AddToInventory(new Item("SECRET1"));
        KJSingleton<AbilityTreePool>.Singleton.Find("SF_FIREBALL").level = 2;
        p.abilityManager.ActiveAbilityCollection.idList = new[] { "SP_STRIKE", "SF_FIREBALL", "SP_BASH" };
        p.tutorialManager.CompleteTutorial("Combat");
        p.storyManager.CompleteStory("T_0");
        p.SkillTree.Add("T2");
        Run("tick 30");
        Load("Map");
        // The encoded parts are captured before the Restart so they can be compared after loading.
        string[] saved = Encodings(p);
        int level = Profile.Level, points = p.abilityPoints;

        Restart();
        // Pressing on Splash leads to the Load screen, whose first plate shows the saved preview.
        Run("tick 30", "call SplashScene.OnPress", "tick 120");
        Assert.Equal("Load", Application.loadedLevelName);
        Assert.Equal(Preview(0, 1, level, 321), Plate(0));
        Run("call SaveLoadPlate[0].OnPick", "tick 120");
        Assert.Equal("Map", Application.loadedLevelName);

        p = Profile.Singleton;
        Assert.Equal(saved, Encodings(p));
        // Expected values on top, the loaded profile's values below, in the same order.
        Assert.Equal(new object[] { 0, 1, 321, 2, 4, false, true, true, level, points },
            new object[] { p.zoneMaxId, p.fightMaxId, p.Gold, p.losingStreak, p.trainingCount, p.newShop, p.hasLearntUpgrade, p.hasLearntTraining, Profile.Level, p.abilityPoints });
        Assert.True(p.unitManager.UnitDict["S2"].isUnlocked);
        Assert.Equal(new[] { "Z1_I1", "", "", "" }, Profile.Equipment.itemList.Select(i => i.UDID));
        Assert.Equal(2, Profile.Equipment[0].upgradeLevel);
        // The padding of the saved inventory does not come back as items.
        Assert.Equal(new[] { "Z2_I3", "SECRET1" }, Profile.Inventory.itemList.Select(i => i.UDID));
        Assert.Equal(2, KJSingleton<AbilityTreePool>.Singleton.LevelOf("SF_FIREBALL"));
        Assert.Equal("SF_FIREBALL", p.abilityManager.ActiveAbilityCollection.idList[1]);
        Assert.True(p.tutorialManager.CheckTutorial("Combat"));
        Assert.True(p.storyManager.Check("T_0"));
        Assert.True(p.HaveLearn("T2"));
        AssertNoErrors();
    }

    static string[] Encodings(Profile p)
    {
        return new[] { p.unitManager.Encode(), ItemCollection.Encode(p.itemManager.Inventory), p.abilityManager.EncodeTree(),
            p.abilityManager.EncodeGrid(), p.tutorialManager.Encode(), p.storyManager.Encode(), p.EncodeSkillTree() };
    }
}

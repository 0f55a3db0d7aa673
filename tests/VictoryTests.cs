using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Victory scene after a fight: rewards, progress, loot, where it leads; the loss screen.</summary>
public class VictoryTests : GameTest
{

    static AchievementData Achievement(string id)
    {
        return KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.GetAchievementData(id);
    }

    /// <summary>The fight at zone and fight index has just ended so.</summary>
    static void EndFight(int zone, int fight, bool won)
    {
        Run("tick 30");
        P.zoneId = P.zoneMaxId = zone;
        P.fightId = P.fightMaxId = fight;
        Profile.Global.wonFight = won;
    }

    static void Press(int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Run("call VictoryScene.OnPress", "tick 90");
        }
    }

    static void ReadStory()
    {
        Assert.Equal("Story", Application.loadedLevelName);
        for (int i = 0; i < 30 && Application.loadedLevelName == "Story"; i++)
        {
            Run("call StoryPopup.OnPress", "tick 30");
        }
        Run("tick 90");
    }

    static int Gold(int level, bool training)
    {
        // Formula.GoldValue plus the least bonus (10), a quarter more outside training.
        int gold = Formula.GoldValue(level) + 10;
        return training ? gold : Mathf.RoundToInt(gold * 1.25f);
    }

    [Fact]
    public void WinAddsGoldXpToWholePartyWithAPlateEachAndAdvancesProgress()
    {
        EndFight(0, 1, true);
        UnitManager units = P.unitManager;
        units.UnlockUnit("S2");
        units.UnlockUnit("E1");
        units.UnlockUnit("E2"); // the party is full: E2 waits outside it
        Fight fight = P.Fight;
        float[] xp = units.AllUnits.Select(u => u.xp + units.XPGainFor(u, fight.TotalXP, fight.Level) * (u.isActive ? 1 : 0.5f)).ToArray();
        int gold = P.Gold;

        Load("Victory");

        int gained = P.Gold - gold;
        Assert.InRange(gained, Gold(fight.Level, false), Gold(fight.Level, false) + Mathf.RoundToInt(Formula.GoldValue(fight.Level) / 6 * 1.25f));
        string shown = Shown();
        Assert.Contains("text: Gained $" + gained, shown);
        Assert.Equal(xp, units.AllUnits.Select(u => u.xp).ToArray());
        Assert.Equal(3, Game.Live(typeof(PartyPlate)).Count());
        Assert.Contains("text: +" + fight.TotalXP + " XP", shown);
        Assert.Equal(2, P.fightMaxId);

        // A loot item, when one drops (a roll), takes the first press.
        Press();
        Press(Profile.Inventory.Length);
        Assert.Equal("Map", Application.loadedLevelName);
        AssertNoErrors();
    }

    [Fact]
    public void TrainingWinGivesPlainGoldAndKeepsProgress()
    {
        EndFight(1, 2, true);
        P.SetFightToTraining();
        int gold = P.Gold, level = P.Fight.Level;

        Load("Victory");

        Assert.InRange(P.Gold - gold, Gold(level, true), Gold(level, true) + Formula.GoldValue(level) / 6);
        Assert.Equal(1, P.zoneMaxId);
        Assert.Equal(2, P.fightMaxId);

        // So does winning again an earlier fight of the furthest zone.
        EndFight(1, 2, true);
        P.globalManager.isTraining = false;
        P.fightId = 0;
        Load("Victory");
        Assert.Equal(1, P.zoneMaxId);
        Assert.Equal(2, P.fightMaxId);
    }

    [Fact]
    public void BossWinShowsLootOnNextPressThenEndStoryThenWorld()
    {
        EndFight(0, 4, true);
        int level = P.Fight.Level;
        Load("Victory");

        // Cleared Patient Zero: the next zone, and a second later its achievement.
        Assert.Equal(1, P.zoneMaxId);
        Assert.Equal(0, P.fightMaxId);
        Assert.True(Achievement("PatientZero").isCompleted);

        // A boss always drops its zone's secret item.
        Press();
        Assert.Contains("text: " + new Item("SECRET0").name.ToUpper(), Shown());
        Item loot = Profile.Inventory.itemList.Single();
        Assert.Equal("SECRET0", loot.UDID);
        Assert.Equal(level, loot.level);

        Press();
        ReadStory();
        Assert.Equal("World", Application.loadedLevelName);
        Assert.True(P.unlockNewZone);
        AssertNoErrors();
    }

    [Fact]
    public void LastBossWinEndsInEndStoryAndComic()
    {
        EndFight(8, 4, true);
        Load("Victory");
        Assert.Equal(9, P.zoneMaxId);

        Press(2);
        ReadStory();
        Assert.Equal("Comic", Application.loadedLevelName);
        Assert.Equal("EndZone1", Profile.Global.comicPanel);
    }

    [Fact]
    public void LossShowsDefeatedAndEnemyTipAndCountsLosingStreak()
    {
        EndFight(0, 4, false);
        int gold = P.Gold, streak = P.losingStreak;
        Assert.True(P.Star > 0);

        Load("Victory");

        string shown = Shown();
        Assert.Contains("text: DEFEATED", shown);
        // Before the first zone is cleared only the fight's enemies give tips.
        Assert.Contains(P.Fight.waveList.SelectMany(w => w.unitIdList).SelectMany(id => KJSingleton<UnitPool>.Singleton.unitDic[id].tip),
            tip => shown.Contains("text: " + tip + "\n"));
        Assert.Equal(streak + 1, P.losingStreak);
        Assert.Equal(gold, P.Gold);
        Assert.Equal(4, P.fightMaxId);
        Assert.Empty(Game.Live(typeof(PartyPlate)));

        Press();
        Assert.Equal("Map", Application.loadedLevelName);
        AssertNoErrors();
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Achievements: tracking from AchievementManager's events, the toast, saving, and the screen.</summary>
public class AchievementTests : GameTest
{
    static AchievementManager M { get { return AchievementManager.Singleton; } }
    static SonnyAchievementController C { get { return M.sonnyAchievementController; } }

    public AchievementTests()
    {
        Run("tick 30");
    }

    static Ability Spell(string id)
    {
        return new Ability(AbilityPool.Singleton.abilityDic[id]);
    }

    static bool Done(string uid)
    {
        return C.GetAchievementData(uid).isCompleted;
    }

    static string Saved()
    {
        return PlayerPrefs.GetString("SN1_tAchievementManager", "");
    }

    [Fact]
    public void CounterCompletesAtMaxShowsToastAndSaves()
    {
        // Sting Like a Bee counts basic (Strike) attacks only.
        int max = C.GetMaxCount("StingLikeaBee");
        for (int i = 0; i < max - 1; i++)
        {
            M.EventUseSpell(Spell("SP_STRIKE"));
        }
        M.EventUseSpell(Spell("SP_BASH"));
        Assert.Equal(max - 1, C.GetCurrentCount("StingLikeaBee"));
        Assert.False(Done("StingLikeaBee"));

        M.EventUseSpell(Spell("SP_STRIKE"));
        Assert.True(Done("StingLikeaBee"));
        Assert.Contains("StingLikeaBee*T*" + max + "*T*True", Saved());
        string shown = Run("tick 1", "show");
        Assert.Contains("text: Sting Like a Bee", shown);
        Assert.Contains("text: Execute a basic attack 200 times.", shown);
        // The toast hides after its time on screen.
        Run("tick 200");
        Assert.DoesNotContain("Sting Like a Bee", Shown());

        // A repeatable counter starts over at its maximum.
        AchievementController controller = new AchievementController();
        int calls = 0;
        controller.Add("Again", "Again", "", d => calls++, 2, true);
        for (int i = 0; i < 4; i++)
        {
            controller.SendEvent("Again");
        }
        Assert.Equal(2, calls);
        AssertNoErrors();
    }

    [Fact]
    public void HitListAndConditionCompleteByTheirRules()
    {
        // Hit: one event must reach the goal by itself.
        float goal = C.GetAchievementData("Impact").goalNumber;
        M.EventDamage(goal - 1);
        M.EventDamage(goal - 1);
        Assert.False(Done("Impact"));
        M.EventDamage(goal);
        Assert.True(Done("Impact"));

        // List: Spectrum needs half of its six trees, each with a bonus of at least 5.
        M.EventBonusTreeChange("T1", 5);
        M.EventBonusTreeChange("T2", 4);
        M.EventBonusTreeChange("T1", 9);
        M.EventBonusTreeChange("T3", 6);
        Assert.False(Done("Spectrum"));
        M.EventBonusTreeChange("T4", 5);
        Assert.True(Done("Spectrum"));
        Assert.Contains("Spectrum*T*0*T*True", Saved());

        // Condition: a Strike in the checked period spoils The Art of Combo until the next check.
        M.EventUseSpell(Spell("SP_BASH"));
        M.EventUseSpell(Spell("SP_STRIKE"));
        M.EventCheck("TheArtofCombo", true);
        Assert.False(Done("TheArtofCombo"));
        M.EventUseSpell(Spell("SP_BASH"));
        M.EventCheck("TheArtofCombo", true);
        Assert.True(Done("TheArtofCombo"));
        // Watch the World Burn: a spell on the War Lizard spoils it, one on an ally does not.
        C.SendEvent("WatchtheWorldBurn", 0, "SALAMANDER");
        M.EventCheck("WatchtheWorldBurn", true);
        Assert.False(Done("WatchtheWorldBurn"));
        C.SendEvent("WatchtheWorldBurn", 0, "S1");
        M.EventCheck("WatchtheWorldBurn", true);
        Assert.True(Done("WatchtheWorldBurn"));
        // Physiotherapy's failure (a spell outside the Physical tree) is mirrored into the profile.
        Assert.False(Profile.Singleton.CannotBeCompletePhysiotherapy);
        M.EventUseSpell(Spell("SF_FIREBALL"));
        Assert.True(Profile.Singleton.CannotBeCompletePhysiotherapy);

        // Clearing zone 3 completes the zone achievements with goals 1 to 3.
        M.EventClearZone(3);
        Assert.True(Done("PatientZero") && Done("Landfall") && Done("Mutation"));
        Assert.False(Done("IntotheFire"));
        AssertNoErrors();
    }

    [Fact]
    public void SavedStateReadsBackOnNextStart()
    {
        // Played in slot 2 (the Map saves it there): achievements are one set for the whole game.
        Profile.Singleton.UDID = "SN2_";
        Load("Map");
        M.EventUseSpell(Spell("SP_STRIKE"));
        M.EventUseSpell(Spell("SP_STRIKE"));
        M.EventDamage(C.GetAchievementData("Impact").goalNumber);
        M.EventEvoleList("FURY");
        M.EventBonusTreeChange("T2", 5);
        string encoded = C.Encode();

        Restart();
        Run("tick 30");
        Assert.Equal(2, C.GetCurrentCount("StingLikeaBee"));
        Assert.True(Done("Impact"));
        Assert.Contains("FURY", C.GetAchievementData("RD").listCurrentProgress);
        Assert.Equal(encoded, C.Encode());

        // A save from before the last achievement was added still reads back.
        PlayerPrefs.SetString("SN1_tAchievementManager", encoded.Substring(0, encoded.LastIndexOf("*X*")));
        PlayerPrefs.Save();
        Restart();
        Run("tick 30");
        Assert.Equal(2, C.GetCurrentCount("StingLikeaBee"));
        AssertNoErrors();
    }

    [Fact]
    public void ScreenListsEveryAchievementInColumnsOfFiveAndBackReturnsToMap()
    {
        M.EventUseSpell(Spell("SP_STRIKE"));
        M.EventClearZone(1);
        M.EventBonusTreeChange("T5", 5);
        Run("tick 300");
        Load("Achievement");
        AchievementData[] all = C.Pool.achievement.Values.ToArray();
        string shown = Shown();
        for (int i = 0; i < all.Length; i++)
        {
            Achievement entry = Live<Achievement>(i);
            Assert.Equal(new Vector3(-400f + (i / 5) * 275f, 150f - (i % 5) * 100f, 0f), entry.transform.localPosition);
            Text[] texts = entry.GetComponentsInChildren<Text>();
            Assert.Equal(all[i].name, texts[0].text);
            Assert.Equal(all[i].desc, texts[1].text);
            Image icon = entry.GetComponentInChildren<Image>();
            Assert.Equal(all[i].iconName, icon.sprite.name);
            Assert.Equal(all[i].isCompleted, icon.color == Color.white);
        }
        Assert.Equal(all.Length, Game.Live(typeof(Achievement)).Count());
        Assert.Contains("text: 1 / " + C.GetMaxCount("StingLikeaBee") + "\n", shown);
        Assert.Contains("text: 1 / 6\n", shown);
        Assert.Contains("text: COMPLETED\n", shown);

        Run("key Escape", "tick 90");
        Assert.Equal("Map", Application.loadedLevelName);
        AssertNoErrors();
    }
}

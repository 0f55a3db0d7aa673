/*
 * Registers the game's concrete achievements and the checks behind them. The private OnInitialize
 * adds Hit, Counter, List and Condition entries, each using OnAchievementComplete to show the
 * achievement. Condition entries carry a private check that receives the string AchievementManager
 * sends. The UpdateConditionProgress override copies the failure flags of Physiotherapy and
 * Adamant into Profile.Singleton. CompleteAchievementForFirstTime marks zone achievements from the
 * profile's furthest zone.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controller achievement.
/// </summary>
public class SonnyAchievementController : AchievementController
{
    /// <summary>
    /// Calls the private OnInitialize below, which hides the base method, after the base
    /// constructor has run the base "base init" version.
    /// </summary>
    public SonnyAchievementController()
    {
        OnInitialize();
    }

    void OnInitialize()
    {
        Debug.Log("Sonny init");
        // Discards the pool the base initializer created, so only the entries added here exist.
        achievementPool = new AchievementPool();

        #region HIT
        // Zone achievements are Hit entries with goals 1 to 8; EventClearZone sends one value to
        // all of them, and each completes once that value reaches its goal.
        Add
      (
          "PatientZero",
          "Patient Zero",
          "Complete Patient Zero Zone.",
          OnAchievementComplete,
          1,
          false,
          KJAchieve.AchievementType.Hit,
          1,
          "AH_Z0"
      );
        Add
    (
        "Landfall",
        "Landfall",
        "Complete The Silver Strand Zone.",
        OnAchievementComplete,
        1,
        false,
        KJAchieve.AchievementType.Hit,
        2,
        "AH_Z1"
    );
        Add
    (
        "Mutation",
        "Mutation",
        "Complete Tera Jungle Zone.",
        OnAchievementComplete,
        1,
        false,
        KJAchieve.AchievementType.Hit,
        3,
        "AH_Z2"
    );
        Add
    (
        "IntotheFire",
        "Into the Fire",
        "Complete Firewell Factory Zone.",
        OnAchievementComplete,
        1,
        false,
        KJAchieve.AchievementType.Hit,
        4,
        "AH_Z3"
    );
        Add
    (
        "TheHiddenForest",
        "The Hidden Forest",
        "Complete The Hidden Forest Zone.",
        OnAchievementComplete,
        1,
        false,
        KJAchieve.AchievementType.Hit,
        5,
        "AH_Z4"
    );
        Add
    (
        "AngelofLight",
        "Angel of Light",
        "Complete Thunder Labs Zone.",
        OnAchievementComplete,
        1,
        false,
        KJAchieve.AchievementType.Hit,
        6,
        "AH_Z5"
    );
        Add
    (
        "TheGhostBaron",
        "The Ghost Baron",
        "Complete Blackhall Keep Zone.",
        OnAchievementComplete,
        1,
        false,
        KJAchieve.AchievementType.Hit,
        7,
        "AH_Z6"
    );
        Add
    (
        "TheHornestsNest",
        "The Hornet's Nest",
        "Complete ZPCI Stronghold Zone.",
        OnAchievementComplete,
        1,
        false,
        KJAchieve.AchievementType.Hit,
        8,
        "AH_Z7"
    );
        // Fails when SendEvent passes "SP_STRIKE", and completes only through
        // CheckConditionAchievement if no failure was recorded first.
        Add
    (
        "TheArtofCombo",
        "The Art of Combo",
        "Defeat Vileclaw without using the basic Strike ability.",
        ArtOfCombo,
        "SP_STRIKE",
        OnAchievementComplete,
        false,
        KJAchieve.AchievementType.Condition,
        "AH_ArtOfCombo"
    );
        Add
        (
            "TrueFriend",
            "True Friend",
            "Use your Regenerate ability on an ally.",
            OnAchievementComplete,
            1,
            false,
            KJAchieve.AchievementType.Hit,
            1,
            "AH_TrueFriend"
        );
        // A Hit compares a single damage value, so 20,000 has to land at once; smaller hits do not
        // add up.
        Add
    (
        "Impact",
        "Impact",
        "Deal 20,000 damage in a single hit.",
        OnAchievementComplete,
        1,
        false,
        KJAchieve.AchievementType.Hit,
        20000,
        "AH_Impact"
        );
        // Every ability UDID used goes to PhysiotherapyCheck, and any UDID not starting with "SP"
        // fails it.
        Add
            (
                "Physiotherapy",
                "Physiotherapy",
                "Beat the game only using the Physical tree.",
                PhysiotherapyCheck,
                "SP",
                OnAchievementComplete,
                false,
                KJAchieve.AchievementType.Condition,
                "AH_Physiotherapy"
            );
        #endregion HIT

        #region LIST        
        HashSet<string> _rdskilllist = new HashSet<string>();
        _rdskilllist.Add("AMP1");
        _rdskilllist.Add("FINALHOUR");
        _rdskilllist.Add("RAPIDSTRIKES");
        _rdskilllist.Add("LIFELINK1");
        _rdskilllist.Add("RESONANCE");
        _rdskilllist.Add("SHARPEN");
        _rdskilllist.Add("IMPACT");
        _rdskilllist.Add("IRONWILL");
        _rdskilllist.Add("ALTERNATE");
        _rdskilllist.Add("DIFFUSE");
        _rdskilllist.Add("CONSUME");
        _rdskilllist.Add("STAGGER");
        _rdskilllist.Add("FURY");
        _rdskilllist.Add("PIERCING");
        _rdskilllist.Add("PRECISION");
        _rdskilllist.Add("OVERWHELM");
        _rdskilllist.Add("OPENINGGAMBIT");
        _rdskilllist.Add("ERODE");
        _rdskilllist.Add("ENFEEBLE");
        _rdskilllist.Add("DESPERATION");
        _rdskilllist.Add("NOURISH");
        _rdskilllist.Add("CLEANSE");
        _rdskilllist.Add("HASTE");
        _rdskilllist.Add("POWERUP");
        _rdskilllist.Add("BARRIER");
        _rdskilllist.Add("PREPARE");
        _rdskilllist.Add("SILENCE");
        _rdskilllist.Add("BLEED");
        _rdskilllist.Add("APOCALYPSE");
        _rdskilllist.Add("FRAGILE");
        _rdskilllist.Add("REACTIVEARMOR");
        _rdskilllist.Add("STATICPOTENTIAL");
        _rdskilllist.Add("TORRENT");

        // At 100 percent with 33 entries every one is needed: 32 gives 32*100/33 = 96.
        Add
        (
            "RD",
            "R & D",
            "Use all evolutions at least once.",
            _rdskilllist,
            OnAchievementComplete,
            false,
            KJAchieve.AchievementType.List,
            100,
            "AH_RD"
        );
        // The value from EventUpgradeItem must reach 5.
        Add
    (
        "Blacksmith",
        "Blacksmith",
        "Level up an item to max level.",
        OnAchievementComplete,
        1,
        false,
        KJAchieve.AchievementType.Hit,
        5,
        "AH_Blacksmith"
    );
        Add
        (
            "Adamant",
            "Adamant",
            "Beat the game without respecing your skills.",
            Adamant,
            string.Empty,
            OnAchievementComplete,
            false,
            KJAchieve.AchievementType.Condition,
            "AH_Adamant"
        );
        Add
    (
        "Augmentation",
        "Augmentation",
        "Evolve the same skill 3 times in a single fight.",
        OnAchievementComplete,
        1,
        false,
        KJAchieve.AchievementType.Hit,
        3,
        "AH_Augmentation"
    );
        // The only Counter entry: each Strike adds 1 until the count reaches 200.
        Add
     (
        "StingLikeaBee",
        "Sting Like a Bee",
        "Execute a basic attack 200 times.",
        OnAchievementComplete,
        200,
        false,
        KJAchieve.AchievementType.Counter,
        0,
        "AH_StingLikeABee"
    );
        HashSet<string> _spectrumSet = new HashSet<string>();
        _spectrumSet.Add("T1");
        _spectrumSet.Add("T2");
        _spectrumSet.Add("T3");
        _spectrumSet.Add("T4");
        _spectrumSet.Add("T5");
        _spectrumSet.Add("T6");

        // 50 percent of six trees: three distinct names from T1 to T6 give 3*100/6 = 50. Names
        // outside the set are stored but do not count.
        Add
        (
            "Spectrum",
            "Spectrum",
            "Gain 5% bonus damage from 3 different strains.",
            _spectrumSet,
            OnAchievementComplete,
            false,
            KJAchieve.AchievementType.List,
            50,
            "AH_Spectrum"
        );
        #endregion LIST

        #region CONDITION
        Add
              (
                "WatchtheWorldBurn",
                "Watch the World Burn",
                "Defeat the War Lizard without using a single attack.",
                WatchTheWorldBurn,
                "SALAMANDER",
                OnAchievementComplete,
                false,
                KJAchieve.AchievementType.Condition,
                "AH_WatchTheWorldBurn"
            );
        // Fails unless exactly one unit is active when EventSoloForUnit fires.
        Add
                (
                  "Spellbreaker",
                  "Spellbreaker",
                  "Defeat Leon the Inquistor without using any allies.",
                  Spellbreaker,
                  string.Empty,
                  OnAchievementComplete,
                  false,
                  KJAchieve.AchievementType.Condition,
                  "AH_Spellbreaker"
              );
        #endregion CONDITION
    }

    /// <summary>
    /// Clears the failure flag of three condition achievements; Physiotherapy and Adamant are left
    /// as they are.
    /// </summary>
    public void ResetConditionAchievment()
    {
        GetAchievementData("WatchtheWorldBurn").cantbeComplete = false;
        GetAchievementData("Spellbreaker").cantbeComplete = false;
        GetAchievementData("TheArtofCombo").cantbeComplete = false;
    }



    protected override void UpdateProgress(AchievementData achievementData, int progress)
    {

        base.UpdateProgress(achievementData, progress);
    }

    protected override void UpdateListProgress(AchievementData achievementData, string progress)
    {
        base.UpdateListProgress(achievementData, progress);
    }

    protected override void UpdateConditionProgress(AchievementData achievementData, string trigerName)
    {
        base.UpdateConditionProgress(achievementData, trigerName);

        // After each check, Profile.Singleton receives a copy of these two failure flags, whether
        // true or false.
        if (achievementData.UID == "Physiotherapy")
        {
            Profile.Singleton.CannotBeCompletePhysiotherapy = achievementData.cantbeComplete;
        }

        if (achievementData.UID == "Adamant")
        {
            Profile.Singleton.CannotBeCompleteAdamant = achievementData.cantbeComplete;
        }
    }

    private bool Adamant(string value)
    {
        // The respec value "True" fails Adamant; any other string passes.
        if (value == "True")
        {
            Debug.Log("Adamant false");
            return false;
        }
        return true;

    }

    private bool PhysiotherapyCheck(string value)
    {
        // Substring(0, 2) throws on a value shorter than two characters; "SP_STRIKE" gives "SP"
        // and passes.
        string _check = value.Substring(0, 2);
        Debug.Log("Physiotherapy  " + _check);
        if (_check == "SP")
        {
            return true;
        }
        return false ;
    }

    private bool ArtOfCombo(string value)
    {
        if (value == "SP_STRIKE")
        {
            return false;
        }
        return true ;
    }


    private bool WatchTheWorldBurn(string value)
    {
        // The indexer throws KeyNotFoundException for a UDID missing from unitDic, and a Boss
        // target fails the check.
        UnitData _enemyUD = UnitPool.Singleton.unitDic[value];
        Debug.Log("MEET SALAMANDER");
        if(_enemyUD.unitType == UnitData.UnitType.Boss)
        {
            return false;
        }
        return true;
    }

    private bool Spellbreaker(string value)
    {
        Debug.Log("units " + Profile.Singleton.unitManager.ActiveUnits.Count);
        // Exactly one active unit passes; none or several fail.
        if (Profile.Singleton.unitManager.ActiveUnits.Count == 1)
        {
            return true;
        }
        return false;
    }

    private void OnAchievementComplete(AchievementData achievementData)
    {
        // Every entry in this class uses this as its callback, so each completion shows the
        // achievement view.
        AchievementView.Singleton.ShowAchievement(achievementData);
    }

    public void CompleteAchievementForFirstTime()
    {
        // Zone achievements below zoneMaxId are marked completed directly, without callbacks:
        // zoneMaxId 3 marks Mutation, Landfall and PatientZero, the entries with goals 3, 2 and 1.
        if (Profile.Singleton.zoneMaxId > 7)
        {
            GetAchievementData("TheHornestsNest").isCompleted = true;
        }
        if (Profile.Singleton.zoneMaxId > 6)
        {
            GetAchievementData("TheGhostBaron").isCompleted = true;
        }
        if (Profile.Singleton.zoneMaxId > 5)
        {
            GetAchievementData("AngelofLight").isCompleted = true;
        }
        if (Profile.Singleton.zoneMaxId > 4)
        {
            GetAchievementData("TheHiddenForest").isCompleted = true;
        }
        if (Profile.Singleton.zoneMaxId > 3)
        {
            GetAchievementData("IntotheFire").isCompleted = true;
        }
        if (Profile.Singleton.zoneMaxId > 2)
        {
            GetAchievementData("Mutation").isCompleted = true;
        }
        if (Profile.Singleton.zoneMaxId > 1)
        {
            GetAchievementData("Landfall").isCompleted = true;
        }
        if (Profile.Singleton.zoneMaxId > 0)
        {
            GetAchievementData("PatientZero").isCompleted = true;
        }

        // Saves once, after all the marks.
        DataController.SaveSettings();

    }

}

/*
 * Turns gameplay events into achievement updates on one SonnyAchievementController, created when
 * the singleton initializes. Each Event method picks the achievement UIDs concerned and calls a
 * private EventQuest overload: the float one feeds Counter and Hit progress, and the string one
 * feeds Condition and List values. Reset clears evoCount, which tallies evolves per ability for
 * Augmentation.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Achievement manager.
/// </summary>
public class AchievementManager : KJSingleton<AchievementManager>
{
    public SonnyAchievementController sonnyAchievementController;

    public bool fullScreen = false;
    public Profile[] profiles = new Profile[3];

    /// <summary>
    /// Taken from Screen.currentResolution when the instance is constructed.
    /// </summary>
    public int screenWidth = Screen.currentResolution.width;
    public int screenHeight = Screen.currentResolution.height;

    public bool enableShaking = true;

    Dictionary<string, int> evoCount = new Dictionary<string, int>();

    protected override void OnInitialize()
    {
        Debug.Log("Init AchievementManager");
        sonnyAchievementController = new SonnyAchievementController();
    }

    public void LoadAll()
    {
        for (int i = 0; i < profiles.Length; i++)
        {
            profiles[i] = new Profile();
            profiles[i].Initialize();
            // Profile UDIDs run "SN1_", "SN2_" and "SN3_" for indices 0 to 2; each is set after
            // Initialize and before the cloud load.
            profiles[i].UDID = "SN" + (i + 1) + "_";
            DataController.LoadProfileFromCloud(profiles[i]);
           
        }
    }

    public void EventUseSpell(Ability ability)
    {
        if (ability.abilityType == AbilityData.AbilityType.Strike)
        {
            // Each Strike adds 1 to the StingLikeaBee counter, and 200 completes it.
            EventQuest("StingLikeaBee",1);
        }

        // Both condition checks receive the ability UDID: Physiotherapy looks at its first two
        // characters, and TheArtofCombo fails on "SP_STRIKE".
        EventQuest("Physiotherapy", ability.UDID);
        EventQuest("TheArtofCombo", ability.UDID);
    }

    public void EventDamage(float value)
    {
        EventQuest("Impact", value);
    }

    public void EventClearZone(float value)
    {
        // The same value goes to all eight zone achievements, and each completes once it reaches
        // that entry's goal. For example, 3 completes PatientZero, Landfall and Mutation (goals 1,
        // 2, 3) if they are still open.
        EventQuest("PatientZero", value);
        EventQuest("Landfall", value);
        EventQuest("Mutation",value);
        EventQuest("IntotheFire", value);
        EventQuest("TheHiddenForest", value);
        EventQuest("AngelofLight", value);
        EventQuest("TheGhostBaron", value);
        EventQuest("TheHornestsNest", value);
    }

    public void Reset()
    {
        evoCount.Clear();
    }

    public void EventEvoleInFight(Ability ability)
    {
        if (evoCount.ContainsKey(ability.UDID))
        {
            evoCount[ability.UDID]++;
        }
        else
        {
            evoCount.Add(ability.UDID, 1);
        }

        // Fires when any ability's count is exactly 3, e.g. on the third evolve of one ability;
        // the value 3 meets Augmentation's goal of 3.
        if (evoCount.ContainsValue(3) == true)
        {
            EventQuest("Augmentation", 3);
        }
    }

    public void EventUpgradeItem(float value)
    {
        EventQuest("Blacksmith", value);
    }

    public void EventUpSkill(string value)
    {
    }

    public void EventRespec(string value)
    {
        EventQuest("Adamant", value);
    }

    public void EventAbilityTarget(Unit unit, Unit caster, Ability ability)
    {
        // Only the first unit of the caster's enemy team is checked. The target's UDID is then
        // tested, and targeting a Boss fails WatchtheWorldBurn.
        if (caster.team.enemyTeam.unitList[0].UDID == "SALAMANDER")
        {
            EventQuest("WatchtheWorldBurn", unit.UDID);
        }

        // TrueFriend needs Regenerate cast on a unit other than the caster; progress 1 meets its
        // goal of 1.
        if(unit != caster && ability.UDID == "SP_REGENERATE")
        {
            Debug.Log("Trufreind check complate");
            EventQuest("TrueFriend",1);
        }
    }

    public void EventSoloForUnit()
    {
        EventQuest("Spellbreaker", string.Empty);
    }

    public void EventEvoleList(string value)
    {
        EventQuest("RD",value);
    }

    public void EventBonusTreeChange(string tree,int bonus)
    {
        if(bonus >= 5)
        {
            EventQuest("Spectrum",tree);
           
        }
    }

    private void EventQuest(string questKey, float progress = 1)
    {
            sonnyAchievementController.SendEvent(questKey, progress);
    }

    /// <summary>
    /// Sends progress 0, so only the string value matters, as Condition and List types use it.
    /// </summary>
    private void EventQuest(string questKey, string progress)
    {
        sonnyAchievementController.SendEvent(questKey, 0, progress);
    }

    public void EventCheck(string questKey, bool completeCondition, string trigger = "")
    {
        sonnyAchievementController.CheckConditionAchievement(questKey, completeCondition, trigger);
    }
}

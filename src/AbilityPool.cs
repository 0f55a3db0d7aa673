/*
 * Builds the game's ability catalogue once, when the singleton initializes. OnInitialize creates
 * abilityDataList and then constructs each ability set only for its side effects. A set built on
 * CoreAbilitySet adds its abilities through AbilityPool.Singleton to abilityDataList and
 * abilityDic, so the list has to exist before the first set is built.
 */
using UnityEngine;
using System.Collections.Generic;

public class AbilityPool : KJSingleton<AbilityPool>
{
    public List<AbilityData> abilityDataList;
    private AbilityData abilityData;
    public Dictionary<string, AbilityData> abilityDic = new Dictionary<string, AbilityData>();

    protected override void OnInitialize()
    {
        abilityDataList = new List<AbilityData>();

        new Physical_AbilitySet();
        new Fire_AbilitySet();
        new Frost_AbilitySet();
        new Nature_AbilitySet();
        new Lighting_AbilitySet();
        new Shadow_AbilitySet();
        new Ally_AbilitySet();
        new General_Enemy_AbilitySet();

        new Enemy_Ability_ZPCI();

        new Enemy_Ability_Zone2();
        new Enemy_Ability_Zone3();
        new Enemy_Ability_Zone4();
        new Enemy_Ability_Zone5();
        new Enemy_Ability_Zone6();
        new Enemy_Ability_Zone7();
        new Enemy_Ability_Zone9();

    }

    private AbilityMechanic CreateMechanic()
    {
        return new AbilityMechanic();

    }

    private void CreateNewAbility(string name, string udid = "", string iconName = "Skill0")
    {
        abilityData = new AbilityData();

        abilityData.name = name;
        abilityData.icon = iconName;
        abilityData.UDID = udid;

        abilityDataList.Add(abilityData);
        // Dictionary.Add throws on a repeated udid, including two calls that both leave it at the
        // empty default.
        abilityDic.Add(udid, abilityData);
    }
}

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

        // Each constructor registers its abilities into this pool through Initialize, so only the
        // side effect matters. The pool lists must exist before these run.
        CoreAbilitySet _core = new Physical_AbilitySet();
        _core = new Fire_AbilitySet();
        _core = new Frost_AbilitySet();
        _core = new Nature_AbilitySet();
        _core = new Lighting_AbilitySet();
        _core = new Shadow_AbilitySet();
        _core = new Ally_AbilitySet();
        _core = new General_Enemy_AbilitySet();

        _core = new Enemy_Ability_ZPCI();

        _core = new Enemy_Ability_Zone2();
        _core = new Enemy_Ability_Zone3();
        _core = new Enemy_Ability_Zone4();
        _core = new Enemy_Ability_Zone5();
        _core = new Enemy_Ability_Zone6();
        _core = new Enemy_Ability_Zone7();
        _core = new Enemy_Ability_Zone9();

    }

    private AbilityMechanic CreateMechanic()
    {
        AbilityMechanic mechanic = new AbilityMechanic();

        return mechanic;

    }

    private void CreateNewAbility(string name, string udid = "", string iconName = "Skill0")
    {
        abilityData = new AbilityData();

        abilityData.name = name;
        abilityData.icon = iconName;
        abilityData.UDID = udid;

        abilityDataList.Add(abilityData);
        // Dictionary.Add throws on a duplicate udid, so every ability needs a distinct UDID.
        abilityDic.Add(udid, abilityData);
    }
}

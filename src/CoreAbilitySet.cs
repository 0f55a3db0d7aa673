/*
 * Base for ability sets that build AbilityData records and register them in AbilityPool's list and
 * dictionary. The constructor calls the virtual Initialize, where a derived set describes its
 * abilities. A New* call creates the current ability, and the protected setters and properties
 * that follow write into it or into its mechanic, so each must come after the New* call it belongs
 * to.
 */
using UnityEngine;

public class CoreAbilitySet
{
    protected AbilityData ability;
    protected AbilityMechanic mechanic;
    protected Sonny.Element defaultElement = Sonny.Element.Physical;
    protected string prefix = "G";

    /// <summary>
    /// Initialize runs inside the base constructor, so a derived constructor's body runs after it;
    /// values a derived set needs there, such as prefix, have to come from field initializers.
    /// </summary>
    public CoreAbilitySet()
    {
        Initialize();
    }

    protected virtual void Initialize()
    {
       
    }

    #region MECHANIC
    private void CreateMechanic()
    {
        mechanic = new AbilityMechanic();
        ability.mechanic = mechanic;
    }
    #endregion

    #region ABILITY_DATA

    protected string Description
    {
        get
        {
            return ability.description;
        }
        set
        {
            ability.description = value;
        }
    }

    protected string ConditionDescription
    {
        get
        {
            return ability.conditionDescription;
        }
        set
        {
            ability.conditionDescription = value;
        }
    }

    protected void NewAbilityNoMechanic(string name, string udid = "", string iconName = "Skill0", string iconDir = "")
    {
        ability = new AbilityData();

        ability.name = name;
        ability.icon = iconName;
        // The UDID is prefix, an underscore, then udid: prefix "SP" and udid "STRIKE" give
        // "SP_STRIKE", and the default prefix with an empty udid gives "G_".
        ability.UDID = prefix  +"_"+ udid;
        ability.element = defaultElement;


        AbilityPool.Singleton.abilityDataList.Add(ability);
        // Dictionary.Add throws if any set has already registered this UDID.
        AbilityPool.Singleton.abilityDic.Add(ability.UDID, ability);

        // Abilities from this method and from NewPassive have no mechanic, so Reaction, Condition
        // and CreateReaction need a NewAbility call first.
        mechanic = null;
    }

    protected void NewAbility(string name, string udid = "", string iconName = "Skill0", string iconDir = "")
    {
        NewAbilityNoMechanic(name, udid, iconName, iconDir);
        CreateMechanic();
    }

    protected void NewPassive(string name, string udid = "", string buffId = "", string iconName = "Skill0", string iconDir = "")
    {
        NewAbilityNoMechanic(name, udid, iconName, iconDir);

        ability.passiveBuffUDID = buffId;
    }

    #endregion


    #region MECHANIC_DATA

    protected void SetCDAndTarget(int cooldown = 0, AbilityData.Target targetType = AbilityData.Target.Enemy)
    {
        ability.cooldownMax = cooldown;
        ability.targetType = targetType;
    }

    protected void SetAnimationType(AbilityData.AnimationType animationType)
    {
        ability.animationType = animationType;
    }

    #endregion

    #region REACTION
    protected AbilityReaction Reaction
    {
        set
        {
            mechanic.reaction = value;
        }
        get
        {
            return mechanic.reaction;
        }
    }
    #endregion


    #region CONDITION
    protected AbilityCondition Condition
    {
        get
        {
            return mechanic.condition;
        }
        set
        {
            mechanic.condition = value;
        }
    }

    protected AbilityReaction CreateReaction(AbilityReaction.Type type)
    {
        return Reaction = AbilityReaction.GetNew(type);
    }
    #endregion
}

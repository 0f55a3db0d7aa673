using Sonny;
using UnityEngine;

/// <summary>
/// One ability as a unit holds it (or as an ability tree lists it, with no caster): its data from
/// AbilityPool, its level and cooldown, and its odds against the caster's current target.
/// Execute lands it on a target: it changes the target's HP from both units' stats and shows the
/// result on the target's view.
/// </summary>
public class Ability
{
    const float CRIT_FACTOR = 1.5f;
    const float DRAIN_SHARE = 0.5f;
    const float FOCUS_PER_HIT = 0.1f;
    const float FOCUS_PER_HIT_TAKEN = 0.05f;

    public AbilityData data;
    public Unit caster;
    // Points spent on it in the ability tree; a unit uses it at no less than level 1.
    public int level;
    // Turns of the caster left before it can be used again.
    public int cooldown;
    // Percent odds against the target last given to CalibrateForTarget.
    public float hitChance;
    public float critChance;

    public Ability(AbilityData data, Unit caster = null, int level = 1)
    {
        this.data = data;
        this.caster = caster;
        this.level = level;
    }

    #region Properties
    public string UDID { get { return data.UDID; } }
    public int DisplayLevel { get { return level; } }
    public AbilityData.AbilityType abilityType { get { return data.abilityType; } }
    public AbilityData.AnimationType animationType { get { return data.animationType; } }
    public AbilityData.ProjectileSoundType projectileSound { get { return data.projectileSound; } }
    public AbilityData.Target targetType { get { return data.targetType; } }
    public bool isSuper { get { return data.isSuper; } }
    public Element element { get { return data.element; } }
    public AbilityReaction reaction { get { return data.mechanic.reaction; } }
    public AbilityCondition condition { get { return data.mechanic.condition; } }

    public bool IsReady
    {
        get { return cooldown == 0 && (!isSuper || caster.focus >= 1); }
    }
    #endregion

    /// <summary>
    /// Hit chance is the caster's hit plus its speed lead over the target, kept within 5..100.
    /// </summary>
    public void CalibrateForTarget(Unit target)
    {
        hitChance = Mathf.Clamp(caster.hit + caster.Speed.Final - target.Speed.Final, 5, 100);
        critChance = Mathf.Clamp(caster.crit, 0, 100);
    }

    /// <summary>
    /// Returns the HP the target lost (negative: gained). A heal always lands. A hit may miss, is
    /// resisted when the target's defense in the element is 100% or more, and otherwise deals
    /// power x attack x attack / (attack + defense), raised by the caster's element power, lowered
    /// by the target's element defense, varied by 10% and multiplied on a critical. The caster's
    /// item mechanics then add damage or heal the caster.
    /// </summary>
    public float Execute(Unit target)
    {
        if (caster.team.isPlayerTeam)
        {
            KJSingleton<AchievementManager>.Singleton.EventAbilityTarget(target, caster, this);
        }
        CalibrateForTarget(target);
        float power = reaction.power * (1 + 0.1f * (level - 1));
        if (condition != null && condition.IsMet(caster, target))
        {
            power *= condition.bonus;
        }

        if (reaction.type == AbilityReaction.Type.Heal)
        {
            float heal = power * caster.Power.Final;
            target.ModifyHP(heal);
            if (target.vUnit != null)
            {
                target.vUnit.TakeHeal();
                target.vUnit.ModifyHP(-heal, element);
            }
            return -heal;
        }

        if (Random.Range(0f, 100f) >= hitChance)
        {
            if (target.vUnit != null) target.vUnit.Miss(element);
            return 0;
        }
        ElementData targetElement = target.elementDict[element];
        if (targetElement.defense >= 100)
        {
            if (target.vUnit != null) target.vUnit.ShowResist(element);
            return 0;
        }

        float attack = caster.Power.Final;
        float damage = power * attack * attack / (attack + target.Defense.Final);
        damage *= (1 + caster.elementDict[element].power / 100) * (1 - targetElement.defense / 100) * Random.Range(0.9f, 1.1f);
        bool critical = Random.Range(0f, 100f) < critChance;
        if (critical)
        {
            damage *= CRIT_FACTOR;
        }

        float extra = 0;
        float drain = reaction.type == AbilityReaction.Type.Drain ? damage * DRAIN_SHARE : 0;
        foreach (AbilityMechanic mechanic in caster.itemMechanics)
        {
            if (mechanic.reaction == null || !mechanic.IsMet(caster, target)) continue;
            if (mechanic.reaction.type == AbilityReaction.Type.Damage)
                extra += damage * mechanic.reaction.power;
            else
                drain += damage * mechanic.reaction.power;
        }

        target.ModifyHP(-damage - extra);
        caster.GainFocus(FOCUS_PER_HIT);
        target.GainFocus(FOCUS_PER_HIT_TAKEN);
        if (target.vUnit != null)
        {
            target.vUnit.TakeHit();
            target.vUnit.ModifyHP(damage, element, critical);
            if (extra > 0) target.vUnit.TakeDamage(extra, element);
        }
        if (drain > 0)
        {
            caster.ModifyHP(drain);
            if (caster.vUnit != null)
            {
                caster.vUnit.TakeHeal();
                caster.vUnit.ModifyHP(-drain, element);
            }
        }
        if (caster.team.isPlayerTeam)
        {
            KJSingleton<AchievementManager>.Singleton.EventDamage(damage + extra);
        }
        return damage + extra;
    }
}

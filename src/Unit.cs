using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit in a fight (or built only to list its abilities): the UnitData it was copied from plus
/// its HP, focus, abilities, team and view. Copy the data, then Initialize.
/// </summary>
public class Unit : UnitData
{
    const float FOCUS_MAX = 1f;

    public Stat HP = new Stat();
    // 0..1; filled by hits dealt and taken, emptied by a super.
    public float focus;
    public bool canUseEvo;
    public Team team;
    public VUnit vUnit;
    // The ability being cast.
    public Ability ability;
    public List<Ability> abilityList = new List<Ability>();

    public bool isAlive
    {
        get { return HP.current > 0; }
    }

    /// <summary>
    /// Full HP, empty focus, and one Ability per id in abilityIdList at its ability tree level
    /// (at least 1). Party units can evolve once the profile allows it.
    /// </summary>
    public void Initialize(bool isPlayerTeam)
    {
        HP.Final = Life.Final;
        HP.current = HP.Final;
        focus = 0;
        canUseEvo = isPlayerTeam && Profile.Singleton.CanUseEvo;
        abilityList.Clear();
        foreach (string id in abilityIdList)
        {
            int treeLevel = KJSingleton<AbilityTreePool>.Singleton.LevelOf(id);
            abilityList.Add(new Ability(AbilityPool.Singleton.abilityDic[id], this, Mathf.Max(1, treeLevel)));
        }
    }

    public float GetOffsetY()
    {
        return yGraphicOffset;
    }

    /// <summary>
    /// Sets each ability's hit and crit odds against the target the player tapped.
    /// </summary>
    public void CalibrateForTarget(Unit target)
    {
        foreach (Ability a in abilityList)
        {
            a.CalibrateForTarget(target);
        }
    }

    /// <summary>
    /// Starts a cast: the ability becomes this unit's current one, the other cooldowns run down a
    /// turn, its own cooldown starts, and a super empties the focus.
    /// </summary>
    public void UseAbility(Ability ability)
    {
        this.ability = ability;
        foreach (Ability a in abilityList)
        {
            if (a.cooldown > 0) a.cooldown--;
        }
        ability.cooldown = ability.data.cooldownMax;
        if (ability.isSuper)
        {
            focus = 0;
        }
        if (team.isPlayerTeam)
        {
            KJSingleton<AchievementManager>.Singleton.EventUseSpell(ability);
        }
    }

    /// <summary>
    /// The computer's choice: a random ability that is ready. Every unit holds one with no
    /// cooldown that is not a super, so one is always ready.
    /// </summary>
    public Ability PickAbility()
    {
        List<Ability> ready = abilityList.FindAll(a => a.IsReady);
        return ready[Random.Range(0, ready.Count)];
    }

    /// <summary>
    /// A random living enemy; for a heal the most hurt living ally; for a self ability this unit.
    /// </summary>
    public Unit PickTarget(Ability ability)
    {
        switch (ability.targetType)
        {
            case AbilityData.Target.Self: return this;
            case AbilityData.Target.Ally: return team.MostHurt;
            default: return team.enemyTeam.RandomAlive;
        }
    }

    public void ModifyHP(float amount)
    {
        HP.current = Mathf.Clamp(HP.current + amount, 0, HP.max);
    }

    public void GainFocus(float amount)
    {
        focus = Mathf.Min(focus + amount, FOCUS_MAX);
    }
}

using System.Collections.Generic;
using System.Linq;
using Sonny;
using UnityEngine;
using Xunit;

/// <summary>Combat: a fight played from the Map to the Victory screen, and the ability rules it rests on.</summary>
public class CombatTests : GameTest
{
    static void Click(KJButtonCore button)
    {
        Run("click KJButtonCore " + Game.Live(typeof(KJButtonCore)).ToList().IndexOf(button));
    }

    /// <summary>Taps the unit, then presses the ability's button on the grid that opens, as the player does.</summary>
    static void Use(Unit tapped, int ability)
    {
        CombatController combat = CombatController.Singleton;
        Click(tapped.vUnit.button);
        Run("tick 1");
        string label = combat.playerUnit.abilityList[ability].data.name;
        Click(combat.combatScene.GetComponentsInChildren<KJMenuButton>().First(b => b.label == label).ButtonCore);
    }

    /// <summary>Presses Play on the Map, then strikes the first living enemy on every turn until the fight ends.</summary>
    static List<string> PlayFightWithStrikes(out int strikes)
    {
        strikes = 0;
        Run("call MenuScene.OnPressPlay", "tick 120");
        Assert.Equal("Combat", Application.loadedLevelName);
        List<string> enemies = new List<string>();
        for (int i = 0; i < 600 && Application.loadedLevelName == "Combat"; i++)
        {
            CombatController combat = CombatController.Singleton;
            if (combat.IsPlayerTurn)
            {
                Unit enemy = combat.enemyTeam.AliveUnits[0];
                if (!enemies.Contains(enemy.UDID)) enemies.Add(enemy.UDID);
                Use(enemy, 0);
                strikes++;
            }
            Run("tick 10");
        }
        Run("tick 90");
        Assert.Equal("Victory", Application.loadedLevelName);
        return enemies;
    }

    static void PressOnToMap()
    {
        for (int i = 0; i < 3 && Application.loadedLevelName == "Victory"; i++)
        {
            Run("call VictoryScene.OnPress", "tick 90");
        }
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void FightFromMapIsWonWaveByWaveAndLeadsBackToMap()
    {
        Run("tick 30");
        Load("Map");
        // The second fight of Patient Zero: no story before it, a Drone and then a Brute.
        Profile.Singleton.fightMaxId = 1;
        int strikes;
        List<string> enemies = PlayFightWithStrikes(out strikes);
        Assert.Equal(new[] { "Z1_A", "Z1_B" }, enemies);
        Assert.True(Profile.Global.wonFight);
        Assert.Contains("text: VICTORY", Shown());
        // Every strike of Sonny reached the achievements.
        AchievementData sting = KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.GetAchievementData("StingLikeaBee");
        Assert.Equal(strikes, sting.currentProgress);
        PressOnToMap();
        AssertNoErrors();
    }

    [Fact]
    public void FightTooHardIsLostAndLeadsBackToMap()
    {
        Run("tick 30");
        Load("Map");
        // A level 1 Sonny against the last boss fight.
        Profile.Singleton.zoneId = Profile.Singleton.zoneMaxId = 8;
        Profile.Singleton.fightMaxId = 4;
        int strikes;
        PlayFightWithStrikes(out strikes);
        Assert.False(Profile.Global.wonFight);
        Assert.Contains("text: DEFEATED", Shown());
        PressOnToMap();
        AssertNoErrors();
    }

    [Fact]
    public void HealPickedOnEnemyHealsMostHurtAlly()
    {
        Run("tick 30");
        Profile.Singleton.unitManager.UnlockUnit("S2");
        Load("Map");
        Profile.Singleton.fightMaxId = 1;
        Run("call MenuScene.OnPressPlay", "tick 120");
        CombatController combat = CombatController.Singleton;
        for (int i = 0; i < 30 && !combat.IsPlayerTurn; i++) Run("tick 10");
        Unit ally = combat.playerTeam.unitList[1], enemy = combat.enemyTeam.unitList[0];
        ally.ModifyHP(-ally.HP.max / 2);
        enemy.ModifyHP(-1);
        float allyHP = ally.HP.current, enemyHP = enemy.HP.current;
        // Enemies' life bars are red; the party's keep the bar's green.
        Color enemyLife = Field<KJBar>(enemy.vUnit.combatBar, "hpBar").mainBar.color, allyLife = Field<KJBar>(ally.vUnit.combatBar, "hpBar").mainBar.color;
        Assert.True(enemyLife.r > 0.5f && enemyLife.g < 0.1f && allyLife.g > 0.5f && allyLife.r < 0.5f);

        Use(enemy, 1); // SP_REGENERATE
        for (int i = 0; i < 120 && ally.HP.current == allyHP; i++) Run("tick 1");

        Assert.True(ally.HP.current > allyHP);
        Assert.Equal(enemyHP, enemy.HP.current);
        // Sonny healed another: True Friend ("Use your Regenerate ability on an ally").
        Assert.True(KJSingleton<AchievementManager>.Singleton.sonnyAchievementController.GetAchievementData("TrueFriend").isCompleted);
        // The achievement shown during the ability does not hold the fight: the ally acts next.
        for (int i = 0; i < 30 && !combat.IsPlayerTurn; i++) Run("tick 10");
        Assert.Same(ally, combat.playerUnit);
        AssertNoErrors();
    }

    #region Ability rules

    Unit sonny, foe;

    void Face(string casterId, string targetId)
    {
        Team party = new Team(true), enemies = new Team(false);
        party.SetEnemy(enemies);
        party.Add(sonny = NewUnit(casterId));
        enemies.Add(foe = NewUnit(targetId));
        // Always hits, never crits unless a test says so.
        sonny.hit = 1000;
        sonny.crit = 0;
    }

    static Unit NewUnit(string id)
    {
        Unit unit = new Unit();
        unit.CopyFrom(KJSingleton<UnitPool>.Singleton.DataFor(id, 5));
        unit.Initialize(false);
        return unit;
    }

    float Cast(string ability, Unit target)
    {
        return new Ability(AbilityPool.Singleton.abilityDic[ability], sonny).Execute(target);
    }

    static void AssertAbout(float expected, float actual)
    {
        // The roll varies damage by 10% either way.
        Assert.InRange(actual, expected * 0.9f - 0.01f, expected * 1.1f + 0.01f);
    }

    [Fact]
    public void HitDamageFollowsStatsCriticalConditionAndElement()
    {
        Face("S1", "Z1_BOSS");
        float attack = sonny.Power.Final;
        float basic = attack * attack / (attack + foe.Defense.Final);

        float dealt = Cast("SP_STRIKE", foe);
        AssertAbout(basic, dealt);
        Assert.Equal(foe.HP.max - dealt, foe.HP.current, 3);
        Assert.Equal(0.1f, sonny.focus, 3);
        Assert.Equal(0.05f, foe.focus, 3);

        sonny.crit = 100;
        foe.HP.current = foe.HP.max;
        AssertAbout(basic * 1.5f, Cast("SP_STRIKE", foe));
        sonny.crit = 0;

        // Finisher: 120% power, doubled on a target below 30% HP.
        foe.HP.current = foe.HP.max;
        AssertAbout(basic * 1.2f, Cast("SP_FINISHER", foe));
        foe.HP.current = foe.HP.max * 0.2f;
        AssertAbout(basic * 2.4f, Cast("SP_FINISHER", foe));

        // Fireball, 130% power: +50% fire power on the caster, 50% fire defense on the target.
        sonny.elementDict[Element.Fire].power = 50;
        foe.elementDict[Element.Fire].defense = 50;
        foe.HP.current = foe.HP.max;
        AssertAbout(basic * 1.3f * 1.5f * 0.5f, Cast("SF_FIREBALL", foe));
    }

    [Fact]
    public void FullElementDefenseResistsAndHealLandsUpToMaxHP()
    {
        // The War Lizard is immune to fire.
        Face("S1", "SALAMANDER");
        Assert.Equal(0, Cast("SF_FIREBALL", foe));
        Assert.Equal(foe.HP.max, foe.HP.current);
        Assert.Equal(0, foe.focus);

        sonny.ModifyHP(-10);
        Assert.Equal(-1.5f * sonny.Power.Final, Cast("SP_REGENERATE", sonny), 3);
        Assert.Equal(sonny.HP.max, sonny.HP.current);
    }

    #endregion
}

/*
 * Sets up three Lightning abilities under the Z6 prefix: a plain strike, a 1.2-power projectile
 * that sometimes hits harder, and a 2.5-power super. Each group of lines configures the ability
 * its NewAbility began.
 */
using Sonny;

/// <summary>
/// Thunder Labs' abilities.
/// </summary>
public class Enemy_Ability_Zone6 : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "Z6";
        defaultElement = Element.Lightning;

        NewAbility("Zap", "ZAP");
        ability.abilityType = AbilityData.AbilityType.Strike;
        CreateReaction(AbilityReaction.Type.Damage);
        Description = "A zap for 100% power.";

        NewAbility("Arc", "ARC");
        SetCDAndTarget(2);
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Spark;
        CreateReaction(AbilityReaction.Type.Damage).power = 1.2f;
        // 35 and 2 match the text's 35% chance and "double", which would take 120% to 240% when it
        // applies.
        Condition = new AbilityCondition(AbilityCondition.Type.Chance, 35, 2f);
        Description = "An arc of lightning for 120% power.";
        ConditionDescription = "35% chance to deal double.";

        NewAbility("Tesla Field", "TESLA");
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 2.5f;
        Description = "Spends full focus on a discharge of 250% power.";
    }
}

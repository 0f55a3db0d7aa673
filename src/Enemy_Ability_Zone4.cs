/*
 * Sets up three Fire abilities under the Z4 prefix: a plain strike, a 1.4-power projectile jet
 * with no condition, and a 2.5-power super. Each NewAbility starts an ability that the lines below
 * it configure.
 */
using Sonny;

/// <summary>
/// Firewell Factory's abilities.
/// </summary>
public class Enemy_Ability_Zone4 : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "Z4";
        defaultElement = Element.Fire;

        NewAbility("Scorch", "SCORCH");
        ability.abilityType = AbilityData.AbilityType.Strike;
        CreateReaction(AbilityReaction.Type.Damage);
        Description = "A scorching blow for 100% power.";

        NewAbility("Flame Jet", "FLAMEJET");
        SetCDAndTarget(2);
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Fireball;
        // The text's 140% must be kept equal to this power by hand.
        CreateReaction(AbilityReaction.Type.Damage).power = 1.4f;
        Description = "A jet of flame for 140% power.";

        NewAbility("Meltdown", "MELTDOWN");
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 2.5f;
        Description = "Spends full focus on a meltdown of 250% power.";
    }
}

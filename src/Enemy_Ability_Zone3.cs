/*
 * Sets up three Nature abilities under the Z3 prefix: a plain strike, a 1.2-power projectile, and
 * a 2.5-power super. Lines after each NewAbility configure that ability, so their order decides
 * which ability they belong to.
 */
using Sonny;

/// <summary>
/// Tera Jungle's abilities.
/// </summary>
public class Enemy_Ability_Zone3 : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "Z3";
        defaultElement = Element.Nature;

        NewAbility("Maul", "MAUL");
        ability.abilityType = AbilityData.AbilityType.Strike;
        CreateReaction(AbilityReaction.Type.Damage);
        Description = "A maul for 100% power.";

        NewAbility("Spores", "SPORES");
        SetCDAndTarget(2);
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Thorn;
        CreateReaction(AbilityReaction.Type.Damage).power = 1.2f;
        // 50 and 1.5 match "below half HP" and "50% more", which would take 120% to 180%; the
        // texts must be edited along with these numbers.
        Condition = new AbilityCondition(AbilityCondition.Type.TargetHPBelow, 50, 1.5f);
        Description = "Toxic spores for 120% power.";
        ConditionDescription = "50% more on a target below half HP.";

        NewAbility("Overgrowth", "OVERGROWTH");
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 2.5f;
        Description = "Spends full focus on a crush of 250% power.";
    }
}

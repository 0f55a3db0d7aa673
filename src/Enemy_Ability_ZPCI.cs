/*
 * Fills the set with three Physical abilities under the ZPCI prefix: a plain strike, a 1.2-power
 * projectile that is stronger on weakened targets, and a 2.5-power super. The statements after
 * each NewAbility set up the ability it starts, so moving a line moves it to another ability.
 */
using Sonny;

/// <summary>
/// The ZPCI forces' abilities (Patient Zero and the ZPCI Stronghold).
/// </summary>
public class Enemy_Ability_ZPCI : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "ZPCI";
        defaultElement = Element.Physical;

        NewAbility("Rifle Shot", "SHOT");
        ability.abilityType = AbilityData.AbilityType.Strike;
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Bolt;
        CreateReaction(AbilityReaction.Type.Damage);
        // Descriptions are hand-written, so a change to a power value must be copied into its text
        // by hand.
        Description = "A rifle shot for 100% power.";

        NewAbility("Burst", "BURST");
        SetCDAndTarget(2);
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Bolt;
        CreateReaction(AbilityReaction.Type.Damage).power = 1.2f;
        // The 40 and 1.5 match the text's threshold and "50% more", which would take Burst's 120%
        // to 180%.
        Condition = new AbilityCondition(AbilityCondition.Type.TargetHPBelow, 40, 1.5f);
        Description = "A burst of fire for 120% power.";
        ConditionDescription = "50% more on a target below 40% HP.";

        NewAbility("Orbital Strike", "ORBITAL");
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 2.5f;
        Description = "Spends full focus on a strike of 250% power.";
    }
}

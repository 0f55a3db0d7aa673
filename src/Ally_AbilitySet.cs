/*
 * Sets up the allies' five abilities in order; the lines after each NewAbility call shape that
 * ability until the next one begins.
 */
using Sonny;

/// <summary>
/// The allies' abilities.
/// </summary>
public class Ally_AbilitySet : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "A";
        defaultElement = Element.Physical;

        NewAbility("Slash", "SLASH");
        // Strike marks Slash as a basic attack, while Mend, Cleave and Nova stay Special.
        ability.abilityType = AbilityData.AbilityType.Strike;
        CreateReaction(AbilityReaction.Type.Damage);
        Description = "A basic attack for 100% power.";

        NewAbility("Shot", "SHOT");
        ability.abilityType = AbilityData.AbilityType.Strike;
        SetAnimationType(AbilityData.AnimationType.Projectile);
        // Bolt is also the sound effect played when the shot is thrown.
        ability.projectileSound = AbilityData.ProjectileSoundType.Bolt;
        CreateReaction(AbilityReaction.Type.Damage);
        Description = "A basic shot for 100% power.";

        NewAbility("Mend", "MEND");
        SetCDAndTarget(2, AbilityData.Target.Ally);
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Heal).power = 1.2f;
        Description = "Heals an ally for 120% power.";

        NewAbility("Cleave", "CLEAVE");
        SetCDAndTarget(2);
        CreateReaction(AbilityReaction.Type.Damage).power = 1.2f;
        // The bonus multiplies the reaction while the target is under 50% HP: at 40% HP, 40 < 50
        // holds, so the 1.2 power becomes 1.2 × 1.5 = 1.8.
        Condition = new AbilityCondition(AbilityCondition.Type.TargetHPBelow, 50, 1.5f);
        Description = "Cleaves the target for 120% power.";
        ConditionDescription = "50% more on a target below half HP.";

        NewAbility("Nova", "NOVA");
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 2.5f;
        Description = "Spends full focus on a blast of 250% power.";
    }
}

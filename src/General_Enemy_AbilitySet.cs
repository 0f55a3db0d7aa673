/*
 * Sets up three Physical abilities under the G prefix: a plain strike, a 0.8-power heal aimed at
 * allies, and a 1.2-power blow that gets stronger when the caster is hurt. Each NewAbility starts
 * the ability the following lines configure.
 */
using Sonny;

/// <summary>
/// Abilities shared by enemies of every zone.
/// </summary>
public class General_Enemy_AbilitySet : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "G";
        defaultElement = Element.Physical;

        NewAbility("Strike", "STRIKE");
        ability.abilityType = AbilityData.AbilityType.Strike;
        CreateReaction(AbilityReaction.Type.Damage);
        Description = "A basic attack for 100% power.";

        NewAbility("Mend", "MEND");
        // The only call here that passes a target, so Mend is aimed at an ally.
        SetCDAndTarget(3, AbilityData.Target.Ally);
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Heal).power = 0.8f;
        Description = "Heals an ally for 80% power.";

        NewAbility("Enrage", "ENRAGE");
        SetCDAndTarget(3);
        CreateReaction(AbilityReaction.Type.Damage).power = 1.2f;
        // 50 and 2 match "below half HP" and "Double", which would take 120% to 240%.
        Condition = new AbilityCondition(AbilityCondition.Type.CasterHPBelow, 50, 2f);
        Description = "A furious blow for 120% power.";
        ConditionDescription = "Double damage while below half HP.";
    }
}

/*
 * Builds the Physical ability set: the code prefix and default element come first, then each
 * NewAbility call is followed by the setters for the ability it just opened, so their order
 * matters.
 */
using Sonny;

/// <summary>
/// The player's Physical tree (T1): the basic Strike, Regenerate and the physical moves.
/// </summary>
public class Physical_AbilitySet : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "SP";
        defaultElement = Element.Physical;

        NewAbility("Strike", "STRIKE");
        ability.abilityType = AbilityData.AbilityType.Strike;
        CreateReaction(AbilityReaction.Type.Damage);
        Description = "A basic attack for 100% power.";

        NewAbility("Regenerate", "REGENERATE");
        SetCDAndTarget(2, AbilityData.Target.Ally);
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Heal).power = 1.5f;
        Description = "Heals an ally for 150% power.";

        NewAbility("Bash", "BASH");
        SetCDAndTarget(2);
        CreateReaction(AbilityReaction.Type.Damage).power = 1.6f;
        Description = "A heavy blow for 160% power.";

        NewAbility("Finisher", "FINISHER");
        SetCDAndTarget(3);
        CreateReaction(AbilityReaction.Type.Damage).power = 1.2f;
        // The ConditionDescription below reads 30 as the target's HP percent and 2 as the damage
        // multiplier, so 120% power becomes 240% under that line.
        Condition = new AbilityCondition(AbilityCondition.Type.TargetHPBelow, 30, 2f);
        Description = "Strikes for 120% power.";
        ConditionDescription = "Double damage on a target below 30% HP.";

        NewAbility("Overdrive", "OVERDRIVE");
        // Like every super, Overdrive sets no cooldown here; Unit.UseAbility empties the caster's
        // focus when it is cast.
        ability.isSuper = true;
        CreateReaction(AbilityReaction.Type.Damage).power = 3f;
        Description = "Spends full focus to strike for 300% power.";
    }
}

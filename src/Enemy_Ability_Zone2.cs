/*
 * Sets up three Frost abilities under the Z2 prefix: a plain strike, a 1.4-power projectile wave
 * with no condition, and a 2.5-power super. Each group of lines configures the ability its
 * NewAbility started.
 */
using Sonny;

/// <summary>
/// The Silver Strand's abilities.
/// </summary>
public class Enemy_Ability_Zone2 : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "Z2";
        defaultElement = Element.Frost;

        NewAbility("Pinch", "PINCH");
        ability.abilityType = AbilityData.AbilityType.Strike;
        CreateReaction(AbilityReaction.Type.Damage);
        Description = "A pinch for 100% power.";

        NewAbility("Tide", "TIDE");
        SetCDAndTarget(2);
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Icebolt;
        // The 140% in the text is hand-written and must follow this power.
        CreateReaction(AbilityReaction.Type.Damage).power = 1.4f;
        Description = "A freezing wave for 140% power.";

        NewAbility("Maelstrom", "MAELSTROM");
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 2.5f;
        Description = "Spends full focus on a maelstrom of 250% power.";
    }
}

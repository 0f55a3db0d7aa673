/*
 * Sets up three Shadow abilities under the Z7 prefix: a plain strike, a 1.2-power projectile
 * Drain, and a 2.5-power super. Lines after each NewAbility configure that ability, so keep them
 * beneath it.
 */
using Sonny;

/// <summary>
/// Blackhall Keep's abilities.
/// </summary>
public class Enemy_Ability_Zone7 : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "Z7";
        defaultElement = Element.Shadow;

        NewAbility("Rend", "REND");
        ability.abilityType = AbilityData.AbilityType.Strike;
        CreateReaction(AbilityReaction.Type.Damage);
        Description = "A rending claw for 100% power.";

        NewAbility("Curse", "CURSE");
        SetCDAndTarget(2);
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Hex;
        // Drain, not Damage; the text's "heals for half" must be kept in step with Drain by hand.
        CreateReaction(AbilityReaction.Type.Drain).power = 1.2f;
        Description = "A curse for 120% power that heals for half the damage.";

        NewAbility("Haunt", "HAUNT");
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 2.5f;
        Description = "Spends full focus on a haunting of 250% power.";
    }
}

/*
 * Builds the Shadow ability set the same way: prefix and default element first, then each
 * ability's setters right after its NewAbility call.
 */
using Sonny;

/// <summary>
/// The player's Shadow tree (T6).
/// </summary>
public class Shadow_AbilitySet : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "SS";
        defaultElement = Element.Shadow;

        NewAbility("Hex", "HEX");
        SetCDAndTarget(1);
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Hex;
        CreateReaction(AbilityReaction.Type.Damage).power = 1.3f;
        Description = "Casts a hex for 130% power.";

        NewAbility("Drain", "DRAIN");
        SetCDAndTarget(2);
        // Drain has its own reaction type at 120% power rather than a separate Damage and Heal
        // pair.
        CreateReaction(AbilityReaction.Type.Drain).power = 1.2f;
        Description = "Strikes for 120% power and heals for half the damage.";

        NewAbility("Void", "VOID");
        // Like Overdrive, Void is a super with no cooldown set.
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 3f;
        Description = "Spends full focus to unleash 300% power.";
    }
}

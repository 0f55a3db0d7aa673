/*
 * Sets up the player's three Fire abilities under the SF prefix: a 1.3-power projectile, a
 * 1.2-power strike that can hit harder, and a 3-power projectile super. Every statement after a
 * NewAbility configures that ability, so their order matters.
 */
using Sonny;

/// <summary>
/// The player's Fire tree (T2).
/// </summary>
public class Fire_AbilitySet : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "SF";
        defaultElement = Element.Fire;

        NewAbility("Fireball", "FIREBALL");
        // Fireball passes 1 where the other non-super abilities here pass 2.
        SetCDAndTarget(1);
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Fireball;
        CreateReaction(AbilityReaction.Type.Damage).power = 1.3f;
        Description = "Hurls a fireball for 130% power.";

        NewAbility("Immolate", "IMMOLATE");
        SetCDAndTarget(2);
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 1.2f;
        // 30 and 1.8 match the text's 30% chance and "80% more", which would take 120% to 216%
        // when it applies.
        Condition = new AbilityCondition(AbilityCondition.Type.Chance, 30, 1.8f);
        Description = "Sets the target ablaze for 120% power.";
        ConditionDescription = "30% chance to burn for 80% more.";

        NewAbility("Inferno", "INFERNO");
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Fireball;
        CreateReaction(AbilityReaction.Type.Damage).power = 3f;
        Description = "Spends full focus on a blaze of 300% power.";
    }
}

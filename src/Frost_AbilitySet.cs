/*
 * Sets up the player's three Frost abilities under the SI prefix: a 1.3-power projectile, a
 * 1.2-power strike that is stronger on weakened targets, and a 3-power super. Lines under each
 * NewAbility configure that ability.
 */
using Sonny;

/// <summary>
/// The player's Frost tree (T3).
/// </summary>
public class Frost_AbilitySet : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "SI";
        defaultElement = Element.Frost;

        NewAbility("Icebolt", "ICEBOLT");
        SetCDAndTarget(1);
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Icebolt;
        CreateReaction(AbilityReaction.Type.Damage).power = 1.3f;
        Description = "Fires a bolt of ice for 130% power.";

        NewAbility("Shatter", "SHATTER");
        SetCDAndTarget(2);
        CreateReaction(AbilityReaction.Type.Damage).power = 1.2f;
        // 50 and 1.6 match "below half HP" and "60% more", which would take 120% to 192%; keep the
        // texts in step.
        Condition = new AbilityCondition(AbilityCondition.Type.TargetHPBelow, 50, 1.6f);
        Description = "Shatters the target for 120% power.";
        ConditionDescription = "60% more on a target below half HP.";

        NewAbility("Blizzard", "BLIZZARD");
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 3f;
        Description = "Spends full focus on a storm of 300% power.";
    }
}

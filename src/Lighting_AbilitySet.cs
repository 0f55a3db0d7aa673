/*
 * Fills the Lightning ability set with three abilities. Each is begun by NewAbility, and the calls
 * after it configure the ability it just made. Prefix and default element are set first, before
 * any ability is made.
 */
using Sonny;

/// <summary>
/// The player's Lightning tree (T4).
/// </summary>
public class Lighting_AbilitySet : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "SL";
        defaultElement = Element.Lightning;

        NewAbility("Spark", "SPARK");
        SetCDAndTarget(1);
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Spark;
        CreateReaction(AbilityReaction.Type.Damage).power = 1.3f;
        Description = "Throws a spark for 130% power.";

        NewAbility("Overload", "OVERLOAD");
        SetCDAndTarget(3);
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 1.3f;
        // The 40 and 2f match the condition text: a 40% chance to deal double.
        Condition = new AbilityCondition(AbilityCondition.Type.Chance, 40, 2f);
        Description = "Overloads the target for 130% power.";
        ConditionDescription = "40% chance to deal double.";

        NewAbility("Thunderstorm", "STORM");
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 3f;
        Description = "Spends full focus on a storm of 300% power.";
    }
}

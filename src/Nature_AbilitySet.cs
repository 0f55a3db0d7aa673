/*
 * Fills the Nature ability set with three abilities in the same NewAbility-then-configure pattern.
 * Bloom heals an ally rather than dealing damage, and Wrath, the super, sets no animation type.
 */
using Sonny;

/// <summary>
/// The player's Nature tree (T5).
/// </summary>
public class Nature_AbilitySet : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "SN";
        defaultElement = Element.Nature;

        NewAbility("Thorn", "THORN");
        SetCDAndTarget(1);
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Thorn;
        CreateReaction(AbilityReaction.Type.Damage).power = 1.3f;
        Description = "Shoots a thorn for 130% power.";

        NewAbility("Bloom", "BLOOM");
        // The Ally target goes with the Heal reaction, and its 2f is the 200% in the description.
        SetCDAndTarget(3, AbilityData.Target.Ally);
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Heal).power = 2f;
        Description = "Heals an ally for 200% power.";

        NewAbility("Wrath", "WRATH");
        ability.isSuper = true;
        CreateReaction(AbilityReaction.Type.Damage).power = 3f;
        Description = "Spends full focus to strike for 300% power.";
    }
}

/*
 * Sets up three Nature abilities under the Z5 prefix: a plain strike, a 1.2-power Drain, and a
 * 2.5-power super. Statements under each NewAbility configure that ability.
 */
using Sonny;

/// <summary>
/// The Hidden Forest's abilities.
/// </summary>
public class Enemy_Ability_Zone5 : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "Z5";
        defaultElement = Element.Nature;

        NewAbility("Lash", "LASH");
        ability.abilityType = AbilityData.AbilityType.Strike;
        CreateReaction(AbilityReaction.Type.Damage);
        Description = "A lash for 100% power.";

        NewAbility("Bramble", "BRAMBLE");
        SetCDAndTarget(2);
        // Drain instead of Damage; the "heal for half" text is written by hand and must match what
        // Drain does.
        CreateReaction(AbilityReaction.Type.Drain).power = 1.2f;
        Description = "Brambles for 120% power that heal for half the damage.";

        NewAbility("Wild Growth", "WILDGROWTH");
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Shock);
        CreateReaction(AbilityReaction.Type.Damage).power = 2.5f;
        Description = "Spends full focus on a crush of 250% power.";
    }
}

/*
 * Sets up three Fire abilities under the Z9 prefix: a plain strike, a 1.3-power projectile that is
 * stronger when the caster is hurt, and a super at 3 rather than the 2.5 the other enemy sets use.
 */
using Sonny;

/// <summary>
/// The Ashen Wastes' and the Apex Core's abilities.
/// </summary>
public class Enemy_Ability_Zone9 : CoreAbilitySet
{
    protected override void Initialize()
    {
        prefix = "Z9";
        defaultElement = Element.Fire;

        NewAbility("Cinder", "CINDER");
        ability.abilityType = AbilityData.AbilityType.Strike;
        CreateReaction(AbilityReaction.Type.Damage);
        Description = "A burning strike for 100% power.";

        NewAbility("Ash Storm", "ASHSTORM");
        SetCDAndTarget(2);
        SetAnimationType(AbilityData.AnimationType.Projectile);
        ability.projectileSound = AbilityData.ProjectileSoundType.Fireball;
        CreateReaction(AbilityReaction.Type.Damage).power = 1.3f;
        // Depends on the caster's HP, not the target's; 50 and 1.5 match the text and would take
        // 130% to 195%.
        Condition = new AbilityCondition(AbilityCondition.Type.CasterHPBelow, 50, 1.5f);
        Description = "A storm of ash for 130% power.";
        ConditionDescription = "50% more while below half HP.";

        NewAbility("Cataclysm", "CATACLYSM");
        ability.isSuper = true;
        SetAnimationType(AbilityData.AnimationType.Shock);
        // 3 matches the text's 300%; both must change together.
        CreateReaction(AbilityReaction.Type.Damage).power = 3f;
        Description = "Spends full focus on a cataclysm of 300% power.";
    }
}

using Sonny;

/// <summary>
/// The fixed description of one ability; an ability set fills it in and registers it in
/// AbilityPool under its UDID. Units hold Ability objects made from it.
/// </summary>
public class AbilityData
{
    public enum AbilityType { Strike, Special }
    public enum Target { Enemy, Ally, Self }
    public enum AnimationType { Melee, Projectile, Shock }
    // Each name is also the sound effect a projectile plays when it is thrown.
    public enum ProjectileSoundType { Bolt, Fireball, Icebolt, Spark, Thorn, Hex }

    public string name;
    public string icon;
    public string UDID;
    public Element element;
    public string description = string.Empty;
    public string conditionDescription = string.Empty;
    public string passiveBuffUDID = string.Empty;

    public int cooldownMax;
    public Target targetType = Target.Enemy;
    public AnimationType animationType = AnimationType.Melee;
    public ProjectileSoundType projectileSound;
    // Strike marks the basic attack; every other ability is Special.
    public AbilityType abilityType = AbilityType.Special;
    // A super needs a full focus bar and empties it.
    public bool isSuper;

    public AbilityMechanic mechanic;
}

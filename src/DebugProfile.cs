/// <summary>
/// Debug start point, off unless KJDebug applies one: a new profile starts at the given zone and
/// fight with the level for it, allies follow that point, and tutorials can be switched off.
/// </summary>
public static class DebugProfile
{
    public static bool isEnable;
    public static int zone;
    public static int fight;
    public static bool disableTutorial;

    /// <summary>
    /// Moves the profile to zone (plus zoneOffset) and fight, and levels the player up to that
    /// fight's level.
    /// </summary>
    public static void LevelForZone(int zoneOffset)
    {
        Profile p = Profile.Singleton;
        p.zoneId = p.zoneMaxId = zone + zoneOffset;
        p.fightId = p.fightMaxId = fight;
        while (Profile.PlayerUnitProfile.level < p.MaxZoneLevel)
        {
            Profile.PlayerUnitProfile.LevelUp();
        }
    }
}

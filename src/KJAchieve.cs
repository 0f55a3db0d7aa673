/// <summary>
/// Delegate and kind types of the achievement system.
/// </summary>
public static class KJAchieve
{
    public delegate void VoidDelegate(AchievementData achievementData);

    public delegate bool BoolDelegate(string trigerName);

    /// <summary>
    /// Counter counts up to a maximum, Hit needs one event reaching its goal, Condition asks its
    /// check, List collects distinct names.
    /// </summary>
    public enum AchievementType
    {
        Counter, Hit, Condition, List
    }
}

using UnityEngine;

/// <summary>
/// Game-wide numbers: XP per level, gold per fight level, and the text gradients of the button
/// colours.
/// </summary>
public class Formula
{
    public static readonly Color greenFirstColor = new Color(0.85f, 1f, 0.75f, 1f);
    public static readonly Color greenSecoundColor = new Color(0.35f, 0.75f, 0.2f, 1f);
    public static readonly Color redFirstColor = new Color(1f, 0.8f, 0.75f, 1f);
    public static readonly Color redSeoundColor = new Color(0.85f, 0.2f, 0.15f, 1f);
    public static readonly Color yellowFirstColor = new Color(1f, 0.97f, 0.7f, 1f);
    public static readonly Color yellowSecoundColor = new Color(0.95f, 0.7f, 0.1f, 1f);

    /// <summary>
    /// XP needed to go from this level to the next: 60 at level 1, 20 more per level.
    /// </summary>
    public static float ActualMaxXPForLevel(int level)
    {
        return 40 + 20 * level;
    }

    /// <summary>
    /// Base gold for a fight of this level: 60 at level 1, 10 more per level.
    /// </summary>
    public static int GoldValue(int level)
    {
        return 50 + 10 * level;
    }
}

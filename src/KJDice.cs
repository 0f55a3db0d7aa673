using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random picks.
/// </summary>
public static class KJDice
{
    /// <summary>
    /// True with the given chance in percent (50 = half the time).
    /// </summary>
    public static bool Roll(float chance)
    {
        return Random.Range(0f, 100f) < chance;
    }

    /// <summary>
    /// An integer from min up to, not including, max.
    /// </summary>
    public static int RegularRange(int min, int max)
    {
        return Random.Range(min, max);
    }

    public static int TrueRandomIndexOf<T>(IList<T> list)
    {
        return Random.Range(0, list.Count);
    }

    /// <summary>
    /// A random member (default when empty); with remove, it is also taken out of the list.
    /// </summary>
    public static T TrueRandomMemberOf<T>(IList<T> list, bool remove = false)
    {
        if (list.Count == 0)
        {
            return default(T);
        }
        int index = TrueRandomIndexOf(list);
        T member = list[index];
        if (remove)
        {
            list.RemoveAt(index);
        }
        return member;
    }
}

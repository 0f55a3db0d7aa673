using UnityEngine;
using System.Collections.Generic;

public class AchievementPool
{
    public Dictionary<string, AchievementData> achievement = new Dictionary<string, AchievementData>();

    public void Remove(string UID)
    {
        achievement.Remove(UID);
    }

    /// <summary>
    /// Count items in AchievementPool.
    /// </summary>
    public int Count
    {
        get
        {
            return achievement.Count;
        }
    }

    /// <summary>
    /// Adding an existing UID replaces the previous data, including its progress and callbacks.
    /// </summary>
    public void AttachData(string UID, AchievementData achievementData)
    {
        if (achievement.ContainsKey(UID) == false)
        {
            achievement.Add(UID, achievementData);
        }
        else
        {
            achievement[UID] = achievementData;
        }
    }

    public bool isContainsKey(string UID)
    {
        if (achievement.ContainsKey(UID))
        {
            return true;
        }
        return false;
    }

    public AchievementData GetAchievementData(string UID)
    {
        if (achievement.ContainsKey(UID))
        {
            return achievement[UID];
        }
        return null;
    }

    /// <summary>
    /// Get current progress count from achievement that target unique identity.
    /// </summary>
    /// <param name="UID">Achievement unique identity that need to get current progress count.</param>
    /// <returns></returns>
    public int GetCurrentCount(string UID)
    {
        if (achievement.ContainsKey(UID))
        {
            AchievementData achievementData = achievement[UID];
            return achievementData.currentProgress;
        }
        return -1;
    }

    /// <summary>
    /// Get maximum progress count that current achievement can store.
    /// </summary>
    /// <param name="UID">Achievement unique identity that need to get maximum progress count.</param>
    /// <returns></returns>
    public int GetMaxCount(string UID)
    {
        if (achievement.ContainsKey(UID))
        {
            AchievementData achievementData = achievement[UID];
            return achievementData.maxProgress;
        }
        return -1;
    }
}

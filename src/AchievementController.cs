/*
 * Keeps achievements in an AchievementPool keyed by UID and advances each one according to its
 * type. SendEvent is the entry point: it ignores unknown UIDs, logs and skips locked or completed
 * entries, and routes Counter, Hit, Condition and List types to their update methods. On
 * completion those methods mark the entry, call its callback and, except for a repeatable counter,
 * save settings through DataController. Condition entries take two steps: UpdateConditionProgress
 * records a failure during play, and CheckConditionAchievement later completes or clears it.
 * Encode and Decode turn progress into one string and back.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementController
{
    /// <summary>
    /// A pool that contains all achievement.
    /// </summary>
    protected AchievementPool achievementPool;

    /// <summary>
    /// Separates whole records in Encode's output, distinct from the "*T*" field token and "*L*"
    /// list token that AchievementData uses inside each record.
    /// </summary>
    private const string TOKEN = "*X*";

    /// <summary>
    /// Because the constructor calls the virtual OnInitialize, an override runs before the derived
    /// constructor's body.
    /// </summary>
    public AchievementController() { OnInitialize(); }

    /// <summary>
    /// Creates an empty pool. A derived class that declares its own OnInitialize without override
    /// hides this one, so it runs this one first and then its own.
    /// </summary>
    protected virtual void OnInitialize()
    {
        achievementPool = new AchievementPool();
        Debug.Log("base init");
    }

    //======================================================== Properties

    /// <summary>
    /// The AchievementPool that holds every achievement.
    /// </summary>
    public AchievementPool Pool
    {
        get
        {
            return achievementPool;
        }
    }

    //======================================================== Methods

    public void Add(string UID, string name, string desc, KJAchieve.VoidDelegate callback, int maxCount = 1, bool canRepeat = false, KJAchieve.AchievementType type = KJAchieve.AchievementType.Counter, float goalNumber = 0, string iconName = "AH_Adamant")
    {
        // Overload for Counter and Hit entries: maxCount is the Counter target and goalNumber the
        // Hit threshold, and each type ignores the other value.
        AchievementData achievementData = new AchievementData();
        achievementData.UID = UID;
        achievementData.name = name;
        achievementData.desc = desc;
        achievementData.maxProgress = maxCount;

        achievementData.canRepeat = canRepeat;

        achievementData.callback += callback;
        achievementData.type = type;
        achievementData.goalNumber = goalNumber;
        achievementData.iconName = iconName;
        // AttachData overwrites an existing UID, so adding it again replaces its progress and
        // flags.
        AttachData(UID, achievementData);
    }

    /// <summary>
    /// Overload for List entries; completeList is stored as given, not copied, so changing that set
    /// later changes the goal.
    /// </summary>
    public void Add(string UID, string name, string desc, HashSet<string> completeList, KJAchieve.VoidDelegate callback, bool canRepeat = false, KJAchieve.AchievementType type = KJAchieve.AchievementType.List,int percentToComplete = 100, string iconName = "AH_Adamant")
    {
        AchievementData achievementData = new AchievementData();
        achievementData.UID = UID;
        achievementData.name = name;
        achievementData.desc = desc;

        achievementData.canRepeat = canRepeat;

        achievementData.callback += callback;
        achievementData.type = type;
        achievementData.percentToComplete = percentToComplete;
        achievementData.listCompleteProgress = completeList;
        achievementData.iconName = iconName;
        AttachData(UID, achievementData);
    }

    /// <summary>
    /// Overload for Condition entries: condition is called with each value SendEvent passes, and
    /// conditionProc is kept as trigerName.
    /// </summary>
    public void Add(string UID, string name, string desc, KJAchieve.BoolDelegate condition, string conditionProc, KJAchieve.VoidDelegate callback, bool canRepeat = false, KJAchieve.AchievementType type = KJAchieve.AchievementType.Condition, string iconName = "AH_Adamant")
    {
        AchievementData achievementData = new AchievementData();
        achievementData.UID = UID;
        achievementData.name = name;
        achievementData.desc = desc;


        achievementData.canRepeat = canRepeat;

        achievementData.callback += callback;
        achievementData.type = type;
        achievementData.trigerName = conditionProc;
        achievementData.conditionCheck = condition;
        achievementData.iconName = iconName;
        AttachData(UID, achievementData);
    }

    public void AddCallback(string UID, KJAchieve.VoidDelegate callback)
    {
        // Indexes the dictionary directly, so an unknown UID throws KeyNotFoundException, unlike
        // SendEvent, which ignores it.
        achievementPool.achievement[UID].callback += callback;
    }

    /// <summary>
    /// progress drives Counter and Hit entries and value drives Condition and List entries; an
    /// unknown UID does nothing.
    /// </summary>
    public void SendEvent(string UID,float progress = 1, string value = "")
    {
        if (isContainsKey(UID))
        {
            AchievementData achievementData = achievementPool.achievement[UID];

            if (achievementData.isLock == false)
            {
                if (achievementData.isCompleted == false)
                {
                    switch (achievementData.type)
                    {
                        case KJAchieve.AchievementType.Counter:
                            // The cast truncates, so 2.9 adds 2.
                            UpdateProgress(achievementData, (int)progress);
                            break;
                        case KJAchieve.AchievementType.Hit:
                            UpdateHitProgress(achievementData, progress);
                            break;
                        case KJAchieve.AchievementType.Condition:
                            UpdateConditionProgress(achievementData, value);
                            break;
                        case KJAchieve.AchievementType.List:
                            UpdateListProgress(achievementData,value);
                            break;
                    }
                }
                else
                {
                    // Reached for completed entries; a repeatable Counter is reset when it
                    // completes, so it does not end up here.
                    Debug.Log("Can't repeat : " + achievementData.UID);
                }
            }
            else
            {
                Debug.Log("This achivement can't complete becase wrong condition");
            }
        }
    }

    protected virtual void UpdateProgress(AchievementData achievementData,int progress)
    {
        // Example: StingLikeaBee has maxProgress 200, so the 200th event of 1 reaches it, fires
        // the callback and completes it.
        achievementData.currentProgress += progress;
        Debug.Log("Event : " + achievementData.UID +" : Counter :" + achievementData.currentProgress);
            if (achievementData.currentProgress >= achievementData.maxProgress)
            {
                // Clamping keeps the stored value at the maximum when one event overshoots, e.g.
                // 199 + 5 stores 200.
                achievementData.currentProgress = achievementData.maxProgress;
                achievementData.Callback(achievementData);

                achievementData.isCompleted = true;
                // A repeatable counter is reset to zero and left incomplete, so SendEvent advances it
                // again.
                if (achievementData.canRepeat)
                {
                    achievementData.currentProgress = 0;
                    achievementData.isCompleted = false;
                }
                else
                {
                    achievementData.isCompleted = true;
                    // Only a non-repeatable completion saves and reaches SendToSteam.
                    DataController.SaveSettings();
                    SendToSteam(achievementData.UID);
                }
            }
    }

    private void UpdateHitProgress(AchievementData achievementData, float progress)
    {
        Debug.Log(achievementData.UID + " " + progress + " " + achievementData.goalNumber);

		// A Hit compares one reported value against goalNumber and keeps no running total: with
		// goal 20000, 19999 does nothing and 20000 completes.
		if (progress >= achievementData.goalNumber)
        {
            achievementData.Callback(achievementData);
            achievementData.isCompleted = true;
            DataController.SaveSettings();
            Debug.Log("Complete");
            SendToSteam(achievementData.UID);
        }
    }

    protected virtual void UpdateConditionProgress(AchievementData achievementData, string trigerName)
    {
        Debug.Log("trig" + achievementData.UID);
        // A false result records a failure, while a true one leaves the flag alone, so a failure
        // lasts until CheckConditionAchievement or a reset clears it.
        if(!achievementData.conditionCheck(trigerName))
        {
            achievementData.cantbeComplete = true;
        }
    }

    /// <summary>
    /// Completes only if no failure was recorded, completeCondition is true, and the entry is
    /// neither completed nor locked; trigger is not used.
    /// </summary>
    public void CheckConditionAchievement(string UID, bool completeCondition, string trigger = "")
    {
        if (isContainsKey(UID))
        {
            AchievementData achievementData = achievementPool.achievement[UID];
            if (achievementData.cantbeComplete == false && completeCondition == true && !achievementData.isCompleted && !achievementData.isLock)
            {
                achievementData.isCompleted = true;
                achievementData.Callback(achievementData);
                DataController.SaveSettings();
				Debug.Log ("Complete" + UID);
                SendToSteam(UID);
            }
            else
            {
                Debug.Log("Reset" + UID);
                // Every other outcome clears the failure flag, so the next attempt starts fresh,
                // even when completeCondition was false.
                achievementData.cantbeComplete = false;
            }
        }
    }

    protected virtual void UpdateListProgress(AchievementData achievementData, string progress)
    {
        Debug.Log("update list" + achievementData.UID);
        // Values outside listCompleteProgress are kept too, and the set drops duplicates, so
        // sending one value twice counts once.
        achievementData.listCurrentProgress.Add(progress);
        // Working on a copy stops IntersectWith from removing stored values.
        HashSet<string> checkList = new HashSet<string>(achievementData.listCurrentProgress);
        checkList.IntersectWith(achievementData.listCompleteProgress);
        DataController.SaveSettings();
        // Integer percent of the goal set reached: 3 of 6 gives 3*100/6 = 50, which meets 50,
        // while 2 of 3 gives 66, short of 100.
        if ((checkList.Count * 100 / achievementData.listCompleteProgress.Count) >= achievementData.percentToComplete)
        {
            achievementData.isCompleted = true;
            achievementData.Callback(achievementData);
            DataController.SaveSettings();
            SendToSteam(achievementData.UID);
        }
    }

    public void SendToSteam(string UID)
    {
    }

    public bool Lock(string UID)
    {
        Debug.Log("Lock : " + UID);
        if (isContainsKey(UID))
        {
            // Only an incomplete entry changes its lock. The result is true for any known UID,
            // even when nothing changed, and false for an unknown one.
            if (achievementPool.achievement[UID].isCompleted == false)
            {
                achievementPool.achievement[UID].isLock = true;
            }
            return true;
        }
        return false;
    }
    public bool Unlock(string UID)
    {
        Debug.Log("UnLock : " + UID);
        if (isContainsKey(UID))
        {
            if (achievementPool.achievement[UID].isCompleted == false)
            {
                achievementPool.achievement[UID].isLock = false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Remove achievement data from AchievementPool by UID.
    /// </summary>
    /// <param name="UID">Unique identity that indicate unique achievement in pool.</param>
    void Remove(string UID)
    {
        achievementPool.Remove(UID);
    }

    /// <summary>
    /// Count items in AchievementPool.
    /// </summary>
    public int Count
    {
        get
        {
            return achievementPool.Count;
        }
    }

    /// <summary>
    /// Send the AchievementData to AchievementPool also attach link by UID.
    /// </summary>
    /// <param name="UID">Unique identity that indicate unique achievement in pool.</param>
    /// <param name="achievementData">Data of achievement need to store.</param>
    void AttachData(string UID, AchievementData achievementData)
    {
        achievementPool.AttachData(UID, achievementData);
    }

    /// <summary>
    /// Ask AchievementPool does it contains current that your input.
    /// </summary>
    /// <param name="UID">UID that you need to ask if it exist or not.</param>
    /// <returns>Is it contains in AchievementPool or not.</returns>
    bool isContainsKey(string UID)
    {
        return achievementPool.isContainsKey(UID);
    }

    /// <summary>
    /// Get AchievementData from AchievementPool by UID.
    /// </summary>
    /// <param name="UID">Unique identity that indicate unique achievement in pool.</param>
    /// <returns></returns>
    public AchievementData GetAchievementData(string UID)
    {
        return achievementPool.GetAchievementData(UID);
    }

    /// <summary>
    /// Get current progress count from achievement that target unique identity.
    /// </summary>
    /// <param name="UID">Achievement unique identity that need to get current progress count.</param>
    /// <returns></returns>
    public int GetCurrentCount(string UID)
    {
        return achievementPool.GetCurrentCount(UID);
    }

    /// <summary>
    /// Get maximum progress count that current achievement can store.
    /// </summary>
    /// <param name="UID">Achievement unique identity that need to get maximum progress count.</param>
    /// <returns></returns>
    public int GetMaxCount(string UID)
    {
        return achievementPool.GetMaxCount(UID);
    }

    public string Encode()
    {
        // Output joins the records with TOKEN, e.g. "A*X*B" for two entries, and is empty for an
        // empty pool.
        string _encode = string.Empty;
        int _i = 0;
        foreach (KeyValuePair<string, AchievementData> entry in achievementPool.achievement)
        {
            _encode += AchievementData.Encode(entry.Value);

            if (_i != achievementPool.Count - 1)
            {
                _encode += TOKEN;
            }
            _i++;
        }
        Debug.Log("E: " + _encode);
        return _encode;
    }

    public void Decode(string decodeString)
    {
        if (decodeString != null && decodeString.Length > 0)
        {
            Debug.Log("D1: " + decodeString);
            // StringSplitOptions.None keeps empty pieces, which the length check below skips.
            string[] _decodeArray = decodeString.Split(new string[] { TOKEN }, System.StringSplitOptions.None);
            // A save string may hold fewer records than the pool when achievements were added since.
            for (int i = 0; i < achievementPool.Count && i < _decodeArray.Length; i++)
            {
                if (_decodeArray[i].Length > 0)
                {
                    // AchievementData.Decode finds the pool entry by the UID in the record's first
                    // field and writes into it. The return value is therefore not needed, and
                    // record order does not matter.
                    AchievementData.Decode(_decodeArray[i]);
                }
            }
        }
    }
}

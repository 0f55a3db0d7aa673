using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Achievement data represent the information and progress of achievement.
/// </summary>
public class AchievementData
{
    /// <summary>
    /// Unique identity of this achievement for store, save, load.
    /// </summary>
    public string UID = "key";

    /// <summary>
    /// Achievement Name.
    /// </summary>
    public string name = "name";

    /// <summary>
    /// Achievement Description.
    /// </summary>
    public string desc = "desc";

    /// <summary>
    /// When progress reach to maximum progress you will callback.
    /// </summary>
    public event KJAchieve.VoidDelegate callback;

    /// <summary>
    /// Callback when progress reach to maximum progress.
    /// </summary>
    public void Callback(AchievementData achievementData)
    {
        // Throws NullReferenceException if no handler has subscribed.
        callback(achievementData);
    }

    /// <summary>
    /// Maximum progress need to reach callback
    /// </summary>
    public int maxProgress;

    /// <summary>
    /// Current of progress that this achievement reached.
    /// </summary>
    public int currentProgress;

    public float goalNumber;

    /// <summary>
    /// Whether the achievement can be completed repeatedly.
    /// </summary>
    public bool canRepeat;

    public bool isCompleted;
    public bool isLock;


    public KJAchieve.BoolDelegate conditionCheck;
    public string trigerName = string.Empty;

    /// <summary>
    /// Set when an event fails the condition check. It is not saved by Encode, so it resets on
    /// load.
    /// </summary>
    public bool cantbeComplete;

    /// <summary>
    /// Represent icon of achievement.
    /// </summary>
    private Sprite _sprite;
    public KJAchieve.AchievementType type;

    public string iconName = "Veradux";

    public Sprite Icon
    {
        get
        {
            // Loads lazily from Resources/Achievement/ on first access and caches the result. A
            // missing sprite stays null and is looked up again next time.
            if (_sprite == null)
            {
                _sprite = Resources.Load<Sprite>("Achievement/"+ iconName);
            }
            return _sprite;
        }
    }

    public HashSet<string> listCompleteProgress = new HashSet<string>();

    public HashSet<string> listCurrentProgress = new HashSet<string>();

    public List<string> request = new List<string>();

    public int percentToComplete = 100;


    private const string TOKEN = "*T*";
    private const string LISTTOKEN = "*L*";

    /// <summary>
    /// Record layout: UID, currentProgress, isCompleted, isLock, and the list entries joined by
    /// LISTTOKEN, all joined by TOKEN. Values containing either token would corrupt the split.
    /// </summary>
    public static string Encode(AchievementData achievementData)
    {
        string _encode = string.Empty;

        string[] _variableArray = new string[5];
        _variableArray[0] = achievementData.UID;
        _variableArray[1] = achievementData.currentProgress.ToString();
        _variableArray[2] = achievementData.isCompleted.ToString();
        _variableArray[3] = achievementData.isLock.ToString();

        string[] arrayOfString = new string[achievementData.listCurrentProgress.Count];
        achievementData.listCurrentProgress.CopyTo(arrayOfString);

        for (int i = 0; i < arrayOfString.Length; i++)
        {
            _variableArray[4] += arrayOfString[i];
            if (i != arrayOfString.Length - 1)
            {
                _variableArray[4] += LISTTOKEN;
            }
        }

        for (int i = 0; i < _variableArray.Length; i++)
        {
            _encode += _variableArray[i];
            if (i != _variableArray.Length - 1)
            {
                _encode += TOKEN;
            }
        }

        return _encode;
    }

    /// <summary>
    /// Assumes the record's UID is already in the pool; otherwise the result is null and the next
    /// access throws. List entries are added to the existing set, not replacing it.
    /// </summary>
    public static AchievementData Decode(string decodeString)
    {
        string[] _decodeArray = decodeString.Split(new string[] { TOKEN }, System.StringSplitOptions.None);


        AchievementData _achievementData = AchievementManager.Singleton.sonnyAchievementController.GetAchievementData(_decodeArray[0]);
        if (_decodeArray.Length > 4)
        {
            // An empty list field splits into a single empty string, which is then added as an
            // entry.
            string[] _listArray = _decodeArray[4].Split(new string[] { LISTTOKEN }, System.StringSplitOptions.None);

            for (int i = 0; i < _listArray.Length; i++)
            {
                _achievementData.listCurrentProgress.Add(_listArray[i]);
            }
        }
        if (decodeString.Length > 0)
        {
            _achievementData.currentProgress = int.Parse(_decodeArray[1]);
            _achievementData.isCompleted = bool.Parse(_decodeArray[2]);
            _achievementData.isLock = bool.Parse(_decodeArray[3]);
        }
        return _achievementData;
    }

    public static string DecodeUID(string decodeString)
    {
        string[] _decodeArray = decodeString.Split(new string[] { TOKEN }, System.StringSplitOptions.None);
        return _decodeArray[0];
    }
}

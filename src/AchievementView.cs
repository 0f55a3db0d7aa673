using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The toast that tells the player an achievement was just completed. It lives across scenes,
/// loaded from its prefab on first use, and hides itself after a few seconds.
/// </summary>
public class AchievementView : MonoBehaviour
{
    [SerializeField]
    GameObject holder;
    [SerializeField]
    Image icon;
    [SerializeField]
    Text nameField;
    [SerializeField]
    Text descField;

    const float showTime = 3f;

    static AchievementView _Singleton;

    public static AchievementView Singleton
    {
        get
        {
            if (_Singleton == null)
            {
                GameObject go = Instantiate(Resources.Load("AchievementView")) as GameObject;
                go.name = "AchievementView";
                DontDestroyOnLoad(go);
                _Singleton = go.GetComponent<AchievementView>();
            }
            return _Singleton;
        }
    }

    public void ShowAchievement(AchievementData data)
    {
        icon.sprite = data.Icon;
        nameField.text = data.name;
        descField.text = data.desc;
        holder.SetActive(true);
        // A second achievement restarts the time on screen (re-adding replaces the timer).
        KJTime.Add(Hide, showTime, 1);
    }

    void Hide()
    {
        holder.SetActive(false);
    }
}

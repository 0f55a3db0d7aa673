using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One entry of the Achievement scene's list: icon, name, description and progress (counted for
/// Counter and List achievements); completed ones are marked and not dimmed.
/// </summary>
public class Achievement : MonoBehaviour
{
    [SerializeField]
    Image icon;
    [SerializeField]
    Text nameField;
    [SerializeField]
    Text descField;
    [SerializeField]
    Text progressField;

    static readonly Color lockedColor = new Color(0.3f, 0.3f, 0.3f, 1f);

    public void Deploy(AchievementData data)
    {
        icon.sprite = data.Icon;
        icon.color = data.isCompleted ? Color.white : lockedColor;
        nameField.text = data.name;
        descField.text = data.desc;
        progressField.text = data.isCompleted ? "COMPLETED" : Progress(data);
    }

    static string Progress(AchievementData data)
    {
        if (data.type == KJAchieve.AchievementType.Counter)
        {
            return data.currentProgress + " / " + data.maxProgress;
        }
        if (data.type == KJAchieve.AchievementType.List)
        {
            HashSet<string> seen = new HashSet<string>(data.listCurrentProgress);
            seen.IntersectWith(data.listCompleteProgress);
            return seen.Count + " / " + data.listCompleteProgress.Count;
        }
        return string.Empty;
    }
}

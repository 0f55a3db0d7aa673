using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the Achievement scene's list: icon, name and description, dimmed until completed.
/// </summary>
public class Achievement : MonoBehaviour
{
    [SerializeField]
    Image icon;
    [SerializeField]
    Text nameField;
    [SerializeField]
    Text descField;

    static readonly Color lockedColor = new Color(0.3f, 0.3f, 0.3f, 1f);

    public void Deploy(AchievementData data)
    {
        icon.sprite = data.Icon;
        icon.color = data.isCompleted ? Color.white : lockedColor;
        nameField.text = data.name;
        descField.text = data.desc;
    }
}

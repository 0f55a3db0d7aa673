using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Victory scene's loot card: the item won, its name and stats.
/// </summary>
public class VictoryItemPanel : MonoBehaviour
{
    [SerializeField]
    Image image;
    [SerializeField]
    Image frame;
    [SerializeField]
    Text nameField;
    [SerializeField]
    Text statsField;

    public void Deploy(Item item)
    {
        image.sprite = item.sprite;
        frame.sprite = ItemStore.FrameFor(item);
        nameField.text = item.name.ToUpper();
        statsField.text = ItemPopup.StatsOf(item);
    }
}

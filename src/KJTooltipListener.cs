using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shows the hover tooltip of its item while the pointer is over it.
/// </summary>
public class KJTooltipListener : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    HoverTooltips hoverTooltips;

    Item item;

    // The tooltip starts hidden until an item is hovered.
    void Start()
    {
        hoverTooltips.Initialize();
    }

    public void SetItem(Item item)
    {
        this.item = item;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        HoverIn();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HoverOut();
    }

    /// <summary>
    /// An empty slot (no item, or an empty UDID) shows nothing.
    /// </summary>
    public void HoverIn()
    {
        if (item == null || item.UDID == string.Empty)
        {
            return;
        }

        string body = "Level " + item.level
            + "\nPower " + item.Power + "\nDefense " + item.Defense
            + "\nSpeed " + item.Speed + "\nVitality " + item.Vitality;
        hoverTooltips.Calibrate(gameObject, item.rarity + " " + item.itemType, body);
    }

    public void HoverOut()
    {
        hoverTooltips.Hide();
    }
}

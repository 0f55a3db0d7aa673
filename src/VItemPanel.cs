/*
 * A view for an equipped-item slot. Setting item updates the sprite and the tooltip, and ItemPanel
 * and ItemStore are found by GameObject name on first use, then cached. Tapping opens an ItemPopup
 * with Unequip and equip-to-another actions and saves the controller's index for the second one.
 * Right-click in the Inventory scene unequips, and holding unequips and then refreshes the store.
 * Both actions return early for a null item or an empty UDID, move the item through ItemPanel,
 * refresh ItemStore and close the popup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VItemPanel : KJUIObject, IPointerClickHandler
{
    [SerializeField]
    Image image;

    public GameObject star;
    public Image icon;
    public Image frame;

    public int index;

    public ItemScene itemController;

    public KJTooltipListener tooltips;
    public KJButtonCore buttonCore;

    public Item item
    {
        get
        {
            return _item;
        }
        // The setter reads value.sprite, so assigning null throws a NullReferenceException;
        // SetSprite changes only the image and leaves item alone.
        set
        {
            _item = value;
            image.sprite = _item.sprite;
            tooltips.SetItem(value);
        }
    }

    public Image SetImage
    {
        set
        {
            image.sprite = value.sprite;
        }
        
    }

    public Sprite SetSprite
    {
        get
        {
            return image.sprite;
        }
        set
        {
            image.sprite = value;
        }
    }

    Item _item;

    ItemPanel _itemPanel;
    public ItemPanel ItemPanel
    {
        get
        {
            // GameObject.Find returns null when no object has that name, so this throws in any
            // scene without an ItemPanel object. The component is cached after the first
            // successful lookup.
            if (_itemPanel == null)
            {
                _itemPanel = GameObject.Find("ItemPanel").GetComponent<ItemPanel>();
            }
            return _itemPanel;
        }
    }

    ItemStore _itemStore;
    public ItemStore ItemStore
    {
        get
        {
            if (_itemStore == null)
            {
                _itemStore = GameObject.Find("ItemStore").GetComponent<ItemStore>();
            }
            return _itemStore;
        }
    }

    public void Start()
    {
    }

    /// <summary>
    /// Handles an object dropped on this slot. GetComponentInChildren also checks the object
    /// itself. If a VItemStore is found, its item is equipped through ItemPanel using that store
    /// slot's inventory-wide index; otherwise nothing happens.
    /// </summary>
    public void ObjectDelegate(GameObject gameObject)
    {
        VItemStore vItem = gameObject.GetComponentInChildren<VItemStore>();
        if (vItem != null)
        {
            Item item = vItem.item;
            this.ItemPanel.EquipItem(item, vItem.index);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are dropped while this button or global input is locked. Left click has no action
        // in this handler.
        if (buttonCore.isLocked || KJInput.IsLocked)
            return;


        if (eventData.button == PointerEventData.InputButton.Left)
        {
        }
        else if (eventData.button == PointerEventData.InputButton.Middle)
        {
            Debug.Log("Middle click");
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            // Right-click does nothing in the Shop scene; only in Inventory does it unequip.
            if (Application.loadedLevelName == "Shop")
            {
            }
            else if (Application.loadedLevelName == "Inventory")
            {
                UnequipItem();
            }
        }
    }

    public void DragEnd()
    {
        Debug.Log("Drag End");
    }

    public void OnTap()
    {
        if(itemController != null)
        {
            ItemPopup.Deploy(item, "Unequip", UnequipItem, string.Empty, null, false, true, true, itemController, null, EquipToAnother);
            // Saves the unit index that EquipToAnother reads later; with no itemController,
            // neither the popup nor this happens.
            ownerIndex = itemController.index;
        }
    }

    void UnequipItem()
    {
        if (item == null || item.UDID.Length == 0)
            return;

        KJCanary.PlaySoundEffect("UnequipItem");

        ItemPanel.UnequipItem(item, index);
        ItemStore.UnequipItem();
        KJPopUp.Close();
    }

    int ownerIndex;
    void EquipToAnother()
    {
        if (item == null || item.UDID.Length == 0)
            return;

        KJCanary.PlaySoundEffect("UnequipItem");

       
        // The unit comes from the index saved in OnTap, so EquipToAnother relies on OnTap having
        // run for this slot first.
        UnitProfile unit = Profile.Singleton.UnitByIndex(ownerIndex);
        ItemPanel.EquipToAnother(item, index, unit);

        ItemStore.UnequipItem();
        KJPopUp.Close();
    }

    /// <summary>
    /// Hold unequips with no popup or confirmation. ItemStore.Refresh runs even when UnequipItem
    /// returned early for an empty slot.
    /// </summary>
    public void OnHold()
    {
        UnequipItem();
        ItemStore.Refresh(index);
    }
}

/*
 * Shows the selected unit's four equipment slots and moves items between that unit and the shared
 * inventory. Calibrate reads the unit index from the ItemScene controller and rebuilds the slot
 * views. The equip and unequip methods then update both itemPanelList and the unit's equipment,
 * and they finish by calling the controller's CalibrateProfile. Slot order is fixed as 0 weapon, 1
 * head, 2 body and 3 accessory, and EquipItem, SetLogo and the layout all rely on that order.
 * ShowAbilityList uses the index cached by Calibrate, so Calibrate must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Sonny;

public class ItemPanel : MonoBehaviour {
    [SerializeField]
    private VItemPanel itemPrefab;
    /// <summary>
    /// A copy of the unit's equipment list taken in Calibrate, so later slot writes to the
    /// equipment do not change it.
    /// </summary>
    private List<Item> itemList;
    [SerializeField]
    private ItemScene itemController;
    [SerializeField]
    private Image playerIcon;
    [SerializeField]
    private Image playerLeft;
    [SerializeField]
    private Image playerRight;
    [SerializeField]
    private Sprite playerLeftOn;
    [SerializeField]
    private Sprite playerLeftOff;
    [SerializeField]
    private Sprite playerRightOn;
    [SerializeField]
    private Sprite playerRightOff;
    [SerializeField]
    private KJButtonCore playerLeftCore;
    [SerializeField]
    private KJButtonCore playerRightCore;
    private int unitIndex;
    private UnitProfile unit;

    private List<VItemPanel> itemPanelList = new List<VItemPanel>();

    /// <summary>
    /// Position of the first slot; each slot steps 100 to the right, so x is -150, -50, 50 and 150.
    /// </summary>
    private int xPos = -150;
    private int yPos = -170;

    public void Calibrate()
    {
        unitIndex = itemController.index;
        unit = Profile.Singleton.UnitByIndex(unitIndex);
        itemList = new List<Item>(unit.equipment.itemList);
        playerIcon.sprite = Resources.Load<Sprite>("Unit/"
                         + unit.unitData.icon);
        playerIcon.SetNativeSize();
        // Destroys the previous slot objects so that repeated calls do not stack views.
        if(itemPanelList.Count != 0)
        {
            for (int i = 0; i < itemPanelList.Count; i++)
            {
                Destroy(itemPanelList[i].gameObject);
            }
            itemPanelList.Clear();
        }

        for (int i = 0; i < 4; i++)
        {
            // A slot counts as filled only when the unit has an item there with a non-empty UDID.
            // Otherwise it shows the empty-slot sprite and is locked and not draggable.
            VItemPanel newItem =
                Instantiate(itemPrefab.gameObject).GetComponent<VItemPanel>();
            // If the current unit has an item!
            if(itemList.Count > i && itemList[i].UDID != string.Empty)
            {
                newItem.item = itemList[i];
                SetFrame(newItem, newItem.item);
                SetStar(newItem, newItem.item);
                Debug.Log("ITEMLIST " + newItem.item.UDID + "  " + itemList.Count);
            }else
            {
                newItem.SetSprite = Resources.Load<Sprite>("Items/iSlot");
                newItem.buttonCore.isDraggable = false;
                newItem.buttonCore.isLocked = true;
                SetStar(newItem, null);
            }
            newItem.transform.parent = transform;
            newItem.transform.localScale = Vector2.one;
            newItem.transform.localPosition = Vector2.zero;
            newItem.x = xPos;
            newItem.x += i * 100;
            newItem.y = yPos;
            SetLogo(newItem, i);
            newItem.index = i;
            newItem.itemController = itemController;
            itemPanelList.Add(newItem);
        }

        SetArrowLook(unitIndex, Profile.Singleton.UnlockedUnits.Length);
    }

    /// <summary>
    /// The left arrow is locked at index 0 and the right arrow at the last unlocked unit. With
    /// three unlocked units, index 2 turns the right arrow off, while index 1 leaves both arrows
    /// on.
    /// </summary>
    private void SetArrowLook(int index, int maxIndex)
    {
        if(index != 0)
        {
            playerLeft.sprite = playerLeftOn;
            playerLeftCore.isLocked = false;
        }else
        {
            playerLeft.sprite = playerLeftOff;
            playerLeftCore.isLocked = true;
        }

        if(index < maxIndex - 1)
        {
            playerRight.sprite = playerRightOn;
            playerRightCore.isLocked = false;
        }else
        {
            playerRight.sprite = playerRightOff;
            playerRightCore.isLocked = true;
        }
    }

    private void SetLogo(VItemPanel newItem, int i)
    {
        switch (i)
        {
            case 0:
                newItem.icon.sprite = Resources.Load<Sprite>("Items/iLogoWeapon");
            break;
            case 1:
                newItem.icon.sprite = Resources.Load<Sprite>("Items/iLogoHead");
            break;
            case 2:
                newItem.icon.sprite = Resources.Load<Sprite>("Items/iLogoBody");
            break;
            case 3:
                newItem.icon.sprite = Resources.Load<Sprite>("Items/iLogoMisc");
            break;
        }
    }

    private void SetFrame(VItemPanel newItem, Item item)
    {
        switch (item.rarity)
        {
            case ItemRarity.Common:
                newItem.frame.sprite = Resources.Load<Sprite>("Items/iFrameWhite");
            break;
            case ItemRarity.Uncommon:
                newItem.frame.sprite = Resources.Load<Sprite>("Items/iFrameGreen");
            break;
            case ItemRarity.Rare:
                newItem.frame.sprite = Resources.Load<Sprite>("Items/iFramePurple");
            break;
            case ItemRarity.Secret:
                newItem.frame.sprite = Resources.Load<Sprite>("Items/iFrameGold");
            break;
        }
    }

    /// <summary>
    /// Shows the star only for items at upgrade level 5; a null item hides it.
    /// </summary>
    private void SetStar(VItemPanel newItem, Item item)
    {
        newItem.star.SetActive(item != null && item.upgradeLevel == 5);
    }

    /// <summary>
    /// Unlocks the slot for clicks but keeps it non-draggable; the caller sets the frame and star
    /// separately.
    /// </summary>
    public void RefreshIndex(Item item, int index)
    {
        itemPanelList[index].item = item;
        itemPanelList[index].buttonCore.isLocked = false;
        itemPanelList[index].buttonCore.isDraggable = false;
    }

    /// <summary>
    /// The slot is set to NullItem before the item goes to the inventory, so the item is never in
    /// both places.
    /// </summary>
    public void UnequipItem(Item item, int slotIndex)
    {
        // Uses the controller's current index rather than the cached unitIndex, then refreshes the
        // profile after the inventory change.
        int index = itemController.index;
        Debug.Log("UnEquip from " + index);
        ItemCollection equipment = Profile.Singleton.UnitByIndex(index).equipment;
        SetFrame(itemPanelList[slotIndex], Item.NullItem);
        SetStar(itemPanelList[slotIndex], Item.NullItem);
        equipment[slotIndex] = Item.NullItem;
        itemPanelList[slotIndex].item = Item.NullItem;
        itemPanelList[slotIndex].buttonCore.isLocked = true;
        Profile.Inventory.Add(item);
        itemController.CalibrateProfile();

    }

    /// <summary>
    /// Clears the slot on the other unit, adds the item to the inventory and equips it from index
    /// Length - 1. This expects Add to place the item last, so that it is the entry EquipItem
    /// removes.
    /// </summary>
    public void EquipToAnother(Item item, int slotIndex,
        UnitProfile itemOwner)
    {
        itemOwner.equipment[slotIndex] = Item.NullItem;
        Profile.Inventory.Add(item);
        EquipItem(item, Profile.Inventory.Length -1);
    }

    public void EquipItem(Item item, int itemIndex)
    {
        int unitIndex = itemController.index;
        int index = (itemPrefab.ItemStore.page - 1)
        * itemPrefab.ItemStore.itemPerPage + itemIndex;
        ItemCollection equipment = Profile.Singleton.UnitByIndex(unitIndex).equipment;
        int itemLocation = 0;

        // Maps the item type to its slot; a type that is not listed falls through to slot 0.
        switch (item.itemType) {
            case ItemType.Head:
                itemLocation = 1;
                break;
            case ItemType.Weapon:
                itemLocation = 0;
                break;
            case ItemType.Body:
                itemLocation = 2;
                break;
            case ItemType.Accessory:
                itemLocation = 3;
                break;
        }
        // An occupied slot is emptied first through UnequipItem, which adds the old item to the
        // inventory before RemoveAt below runs. After that addition, itemIndex must still point at
        // the new item.
        if (equipment[itemLocation].UDID != string.Empty) {
            // if the same place of equipment is not empty dump it
            UnequipItem(itemPanelList[itemLocation].item, itemLocation);
        }
        RefreshIndex(item, itemLocation);
        SetFrame(itemPanelList[itemLocation], item);
        SetStar(itemPanelList[itemLocation], item);
        equipment[itemLocation] = item;
        if(itemIndex > Profile.Inventory.itemList.Count || itemIndex < 0)
        {
            Debug.Log("item index " + itemIndex);
        }
        // Removes the equipped item from the inventory by its list position, so the item ends up
        // held by the unit and no longer by the inventory.
        Profile.Inventory.itemList.RemoveAt(itemIndex);
        itemController.CalibrateProfile();
    }

    /// <summary>
    /// Builds a temporary Unit from the unlocked unit at the cached unitIndex, initializes it and
    /// opens the ability popup, except for the unit named Sonny.
    /// </summary>
    public void ShowAbilityList()
    {
        Unit unit = new Unit();
        UnitData unitData = Profile.Singleton.UnlockedUnits[unitIndex];
        Debug.Log("Attem to Show" + unitData.Power.Final);
        unit.CopyFrom(unitData);
        unit.Initialize(false);
        if(unit.name != "Sonny")
        {

            UnitAbilityPopup.Deploy(unit);
        }
    }
}

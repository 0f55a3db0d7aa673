/*
 * One inventory slot in the item store grid, used in both the Shop and Inventory scenes. Tapping
 * or left-clicking opens an ItemPopup with sell and equip buttons. In Shop the sell button calls
 * SellItem directly; in Inventory it goes through ConfirmSell. Right-click confirms a sale in Shop
 * and equips in Inventory. index turns the page-local slotIndex into a position in the whole
 * inventory, and that position is what gets passed to ItemStore and ItemPanel. Collaborators are
 * found by GameObject name on first use; only the ItemPanel lookup tolerates a missing object, and
 * EquipItem falls back to equipping through the shop when it is missing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PELVODEX;
using Sonny;
using UnityEngine.UI;

public class VItemStore : KJUIObject, IPointerClickHandler
{
    [SerializeField]
    Image image;

    [SerializeField]
    Image bg;

    [SerializeField]
    Image frame;

    [SerializeField]
    Image icon;
    public Sprite Icon
    {
        set
        {
            icon.sprite = value;
        }
    }

    public Sprite Frame
    {
        set
        {
            frame.sprite = value;
        }
    }

    public Sprite Image
    {
        set
        {
            image.sprite = value;
        }
    }

    public GameObject star;
    public GameObject newHolder;

    Item _item;
    public Item item
    {
        get
        {
            return _item;
        }
        set
        {
            _item = value;
            // The setter reads _item.sprite, so assigning null throws before the tooltip is
            // updated.
            image.sprite = _item.sprite;

            tooltips.SetItem(value);
        }
    }

    public int slotIndex;
    public KJTooltipListener tooltips;
    public KJButtonCore buttonCore;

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

    ItemPanel _itemPanel;
    public ItemPanel ItemPanel
    {
        get
        {
            if (_itemPanel == null)
            {
                GameObject go = GameObject.Find("ItemPanel");
                // This is the only lookup that yields null instead of throwing when the object is
                // missing. A null result is not cached, so Find runs again on every access.
                _itemPanel = go != null ? go.GetComponent<ItemPanel>() : null;
            }
            return _itemPanel;
        }
    }

    ShopScene _shopScene;
    public ShopScene ShopScene
    {
        get
        {
            if (_shopScene == null)
            {
                // Like the ItemScene lookup below, this throws if no object has that name. In this
                // class it is only reached on Shop-scene branches or when ItemPanel is absent.
                _shopScene = GameObject.Find("Shop Controller").GetComponent<ShopScene>();
            }
            return _shopScene;
        }
    }

    ItemScene _itemScene;
    public ItemScene ItemScene
    {
        get
        {
            if (_itemScene == null)
            {
                _itemScene = GameObject.Find("Item Controller").GetComponent<ItemScene>();
            }
            return _itemScene;
        }
    }

    public int Price
    {
        get
        {
            // Mathf.RoundToInt rounds halves to the even neighbour, so a SellPrice of 12.5 shows
            // as 12 and 13.5 as 14. item must be non-null here.
            return Mathf.RoundToInt(item.SellPrice);
        }
    }

    public void Start()
    {
        buttonCore.SetDragEndDelegate(DragEnd);
    }

    public void OnTap()
    {
        Show();
    }

    void Show()
    {
        // A null item or an empty UDID opens nothing, and a scene other than Shop or Inventory
        // opens nothing either.
        if (item != null && item.UDID != string.Empty)
        {
            if (Application.loadedLevelName == "Shop")
            {
                ItemPopup.Deploy(item, "Sell for $" + Price, SellItem, "Equip", EquipItem, true, false, false, null, this.ShopScene, null);
            }
            else if (Application.loadedLevelName == "Inventory")
            {
                Debug.Log("Show Show");
                ItemPopup.Deploy(item, "Sell for $" + Price, ConfirmSell, "Equip", EquipItem, true, true, true, this.ItemScene, null, null);
            }
        }
    }

    void ConfirmSell()
    {
        if (item == null || item.UDID.Length == 0)
            return;

        // Only YES reaches SellItem; NO just closes the popup and keeps the item.
        StandardPopup.Deploy(
            "Confirm Sell",
            "Are you sure you want to sell this item? You will not be able to get it back.",
            "NO", KJPopUp.Close,
            "YES", SellItem,
            StandardPopup.ButtonColor.Red,
            StandardPopup.ButtonColor.Green
        );
    }

    public void SellItem()
    {
        if (item == null || item.UDID.Length == 0)
            return;

        KJCanary.PlaySoundEffect("SellItem");

        // ItemStore.SellItem gets the inventory-wide index, not slotIndex; with 12 items per page,
        // slot 2 on page 3 sells entry 26.
        this.ItemStore.SellItem(index);
        
        // The gold label is refreshed per scene. In any other scene the sale still happens but no
        // label is updated.
        if (Application.loadedLevelName == "Shop")
        {
            this.ShopScene.CalibrateGold();
        }
        if (Application.loadedLevelName == "Inventory")
        {
            this.ItemScene.CalibrateGold();
        }

        KJPopUp.Close();
    }

    public void EquipItem()
    {
        if (item == null || item.UDID.Length == 0)
            return;

        KJCanary.PlaySoundEffect("EquipItem");

        // When an ItemPanel exists, it does the equip. Otherwise the item goes straight onto the
        // unit chosen by ShopScene.currentCharIndex.
        if (this.ItemPanel != null)
        {
            this.ItemPanel.EquipItem(item, index);
        }
        else
        {
            EquipFromShop(this.ShopScene.currentCharIndex, index);
        }

        // The store is redrawn at this index after either branch, before the tooltip is hidden and
        // the popup closes.
        this.ItemStore.Refresh(index);
        tooltips.HoverOut();
        KJPopUp.Close();
    }

    /// <summary>
    /// The parameter index shadows the index property. Any item type other than the four listed
    /// stays at slot 0, the weapon slot. currentEquip[slotIndex] must be non-null because its UDID
    /// is read.
    /// </summary>
    void EquipFromShop(int index, int itemIndex)
    {
        ItemCollection currentEquip = Profile.Singleton.UnitByIndex(index).equipment;
        //check what kind of item is this
        int slotIndex = 0;
        switch (item.itemType)
        {
            case ItemType.Head:
                slotIndex = 1;
                break;
            case ItemType.Weapon:
                slotIndex = 0;
                break;
            case ItemType.Body:
                slotIndex = 2;
                break;
            case ItemType.Accessory:
                slotIndex = 3;
                break;
        }

        //Check if it was previously equipped, then remove it from the eqiup list and put it back to inventory
        if (currentEquip[slotIndex].UDID != string.Empty)
        {
            // The old item goes back into the inventory before the new one is removed by
            // itemIndex.
            Profile.Singleton.itemManager.AddToInventory(currentEquip[slotIndex]);
        }

        //set the equip to the current item you are editing
        currentEquip[slotIndex] = item;

        //remove this item from our inventory
        Profile.Inventory.itemList.RemoveAt(itemIndex);
    }

    void UnEquipFromShop(Item item, int index) 
    {

    }

    public void SetActiveIcon(bool isActive)
    {
        icon.gameObject.SetActive(isActive);
        // Hiding the icon also hides star if it is currently active in the hierarchy.
        if (isActive == false && star.gameObject.activeInHierarchy == true)
        {
            star.SetActive(false);
        }

        // newHolder is hidden on every call, whether the icon is being shown or hidden.
        newHolder.SetActive(false);
    }

    public void DragEnd()
    {
        this.ItemStore.Refresh(index);
    }

    public int index
    {
        get
        {
            // Pages are 1-based. With 12 items per page, page 2 and slotIndex 3 give (2 - 1) * 12
            // + 3 = 15, and on page 1 the slotIndex passes straight through.
            return (this.ItemStore.page - 1) * this.ItemStore.itemPerPage + slotIndex;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Locked input and empty slots are rejected before the button is checked, so none of the
        // branches below has to test the item again.
        if (buttonCore.isLocked || KJInput.IsLocked)
            return;

        if (item == null || item.UDID.Length == 0)
            return;

        if (eventData.button == PointerEventData.InputButton.Left)
        {
            Show();
        }
        else if (eventData.button == PointerEventData.InputButton.Middle)
        {
            Debug.Log("Middle click");
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            // Right-click asks for a sale confirmation in Shop but equips at once in Inventory; in
            // any other scene it does nothing.
            if (Application.loadedLevelName == "Shop")
            {
                ConfirmSell();
            }
            else if (Application.loadedLevelName == "Inventory")
            {
                EquipItem();
            }
        }
    }
}

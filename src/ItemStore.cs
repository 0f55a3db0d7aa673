using UnityEngine;
using UnityEngine.UI;
using Sonny;

/// <summary>
/// The inventory grid ("ItemStore") of the Shop and Inventory scenes: itemPerPage VItemStore slots
/// showing one page of Profile.Inventory.
/// </summary>
public class ItemStore : MonoBehaviour
{
    [SerializeField]
    VItemStore itemPrefab;
    [SerializeField]
    Text pageText;

    public int page = 1;
    public int itemPerPage = 8;

    VItemStore[] slots;

    const int COLUMNS = 4;

    int PageCount
    {
        get
        {
            return Mathf.Max(1, Mathf.CeilToInt(Profile.Inventory.Length / (float)itemPerPage));
        }
    }

    /// <summary>
    /// Builds the slots once, four to a row, 100 apart, then draws the first page.
    /// </summary>
    public void Calibrate()
    {
        slots = new VItemStore[itemPerPage];
        for (int i = 0; i < itemPerPage; i++)
        {
            VItemStore slot = Instantiate(itemPrefab.gameObject).GetComponent<VItemStore>();
            slot.transform.SetParent(transform, false);
            slot.transform.localScale = Vector3.one;
            slot.SetX(-150 + (i % COLUMNS) * 100);
            slot.SetY(50 - (i / COLUMNS) * 100);
            slot.slotIndex = i;
            slots[i] = slot;
        }
        page = 1;
        Refresh();
    }

    /// <summary>
    /// Draws the current page; an item seen here stops counting as new.
    /// </summary>
    public void Refresh()
    {
        page = Mathf.Clamp(page, 1, PageCount);
        for (int i = 0; i < slots.Length; i++)
        {
            VItemStore slot = slots[i];
            int index = (page - 1) * itemPerPage + i;
            Item item = index < Profile.Inventory.Length ? Profile.Inventory.itemList[index] : Item.NullItem;
            // The empty slot's sprite is the slot frame (Items/iSlot).
            slot.item = item;
            bool hasItem = item.UDID != string.Empty;
            slot.buttonCore.isLocked = !hasItem;
            slot.star.SetActive(hasItem && item.upgradeLevel == 5);
            slot.SetActiveIcon(hasItem);
            if (hasItem)
            {
                slot.Frame = FrameFor(item);
                slot.Icon = LogoFor(item);
                slot.newHolder.SetActive(item.isNew);
                item.isNew = false;
            }
        }
        pageText.text = page + "/" + PageCount;
    }

    /// <summary>
    /// Shows the page that holds inventory index i, after the inventory changed there.
    /// </summary>
    public void Refresh(int i)
    {
        page = i / itemPerPage + 1;
        Refresh();
    }

    /// <summary>
    /// Sells the item at inventory index i for its rounded sell price.
    /// </summary>
    public void SellItem(int i)
    {
        Item item = Profile.Inventory.itemList[i];
        Profile.Singleton.Gold += Mathf.RoundToInt(item.SellPrice);
        Profile.Inventory.itemList.RemoveAt(i);
        Refresh(i);
    }

    /// <summary>
    /// An unequipped item goes to the end of the inventory, so the last page is shown.
    /// </summary>
    public void UnequipItem()
    {
        page = PageCount;
        Refresh();
    }

    public void OnTabLeft()
    {
        page--;
        Refresh();
    }

    public void OnTabRight()
    {
        page++;
        Refresh();
    }

    public static Sprite FrameFor(Item item)
    {
        switch (item.rarity)
        {
            case ItemRarity.Uncommon: return Resources.Load<Sprite>("Items/iFrameGreen");
            case ItemRarity.Rare: return Resources.Load<Sprite>("Items/iFramePurple");
            case ItemRarity.Secret: return Resources.Load<Sprite>("Items/iFrameGold");
        }
        return Resources.Load<Sprite>("Items/iFrameWhite");
    }

    public static Sprite LogoFor(Item item)
    {
        switch (item.itemType)
        {
            case ItemType.Head: return Resources.Load<Sprite>("Items/iLogoHead");
            case ItemType.Body: return Resources.Load<Sprite>("Items/iLogoBody");
            case ItemType.Accessory: return Resources.Load<Sprite>("Items/iLogoMisc");
        }
        return Resources.Load<Sprite>("Items/iLogoWeapon");
    }
}

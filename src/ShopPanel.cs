using UnityEngine;

/// <summary>
/// The shop's stock ("ShopPanel"): one VShopPanel per item of Profile.shopItem, the current
/// zone's catalogue. Buying puts a copy of the item in the inventory.
/// </summary>
public class ShopPanel : MonoBehaviour
{
    [SerializeField]
    VShopPanel itemPrefab;

    VShopPanel[] slots;

    const int COLUMNS = 4;

    /// <summary>
    /// The stock is not saved and follows the current zone, so it is filled on every visit.
    /// </summary>
    public void Calibrate()
    {
        Profile.Singleton.itemManager.ResetShopItem();
        slots = new VShopPanel[Profile.Singleton.shopItem.Count];
        for (int i = 0; i < slots.Length; i++)
        {
            VShopPanel slot = Instantiate(itemPrefab.gameObject).GetComponent<VShopPanel>();
            slot.transform.SetParent(transform, false);
            slot.transform.localScale = Vector3.one;
            slot.SetX(-150 + (i % COLUMNS) * 100);
            slot.SetY(150 - (i / COLUMNS) * 100);
            slot.index = i;
            slots[i] = slot;
        }
        Refresh();
    }

    public void Refresh()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            Item item = Profile.Singleton.shopItem[i];
            slots[i].item = item;
            slots[i].Frame = ItemStore.FrameFor(item);
            slots[i].Icon = ItemStore.LogoFor(item);
        }
    }

    /// <summary>
    /// VShopPanel has taken the price already.
    /// </summary>
    public void BuyItem(int index)
    {
        Item stock = Profile.Singleton.shopItem[index];
        Item item = new Item(stock.UDID);
        item.level = stock.level;
        Profile.Singleton.itemManager.AddToInventory(item);
    }
}

using System.Collections.Generic;

/// <summary>
/// The profile's inventory and the shop stock of the current zone.
/// </summary>
public class ItemManager
{
    ItemCollection _inventory = new ItemCollection();

    public ItemCollection Inventory
    {
        get { return _inventory; }
        set { _inventory = value; }
    }

    /// <summary>
    /// Items gained since the inventory last showed them.
    /// </summary>
    public int NewItems
    {
        get
        {
            int count = 0;
            foreach (Item item in _inventory.itemList)
            {
                if (item.isNew) count++;
            }
            return count;
        }
    }

    public void AddToInventory(Item item)
    {
        _inventory.Add(item);
    }

    /// <summary>
    /// Refills the profile's shop with the stock of the current zone, each item at that zone's
    /// level.
    /// </summary>
    public void ResetShopItem()
    {
        Profile profile = Profile.Singleton;
        ShopCollection stock = ShopPool.Singleton.itemShopDic[profile.zoneId];
        int level = ZonePool.Singleton.zoneList[profile.zoneId].level;
        profile.shopItem.Clear();
        for (int i = 0; i < stock.Length && i < stock.itemMaxPerZone; i++)
        {
            Item item = new Item(stock[i]);
            item.level = level;
            profile.shopItem.Add(item);
        }
    }
}

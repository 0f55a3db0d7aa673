/// <summary>
/// Rolls the current fight's drop: a boss always drops its zone's secret item, other fights may
/// drop one item of the zone's shop stock. The drop has level 0, so it takes the fight's level.
/// </summary>
public class LootTable
{
    const int CHANCE_NORMAL = 25;
    const int CHANCE_MINI_BOSS = 50;

    public static Item GetItem()
    {
        Profile profile = Profile.Singleton;
        Fight fight = profile.Fight;
        string id;
        if (fight.hasBigBoss)
        {
            id = "SECRET" + profile.zoneId;
        }
        else
        {
            if (!KJDice.Roll(fight.hasMiniBoss ? CHANCE_MINI_BOSS : CHANCE_NORMAL))
            {
                return null;
            }
            // Reading Fight has capped zoneId to the playable zones 0..8, which all hold stock.
            id = KJDice.TrueRandomMemberOf(ShopPool.Singleton.itemShopDic[profile.zoneId].itemList);
        }
        Item item = new Item(id);
        item.level = 0;
        item.isNew = true;
        return item;
    }
}

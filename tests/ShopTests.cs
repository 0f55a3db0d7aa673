/*
 * Drives the Shop scene through the test harness. Each test first calls OpenShop, which lets the
 * core start, sets zone progress, gold and inventory, then loads Map and then Shop. Scripted taps
 * on shop panels, inventory slots and popup buttons follow. Assertions read the profile's gold and
 * inventory, the live view components and the text dump from Shown(). Every test ends with
 * AssertNoErrors.
 */
using System.Linq;
using UnityEngine;
using Sonny;
using Xunit;

/// <summary>The Shop: the current zone's stock, buying, selling, equipping and the inventory pages.</summary>
public class ShopTests : GameTest
{

    // The shop opened from the map of a profile that has reached zone 2 and plays zone 1.
    static void OpenShop(int gold, params string[] inventory)
    {
        // The core gets its ticks before any profile edit. The reached zone (2) is set above the
        // played zone (1), so the checks below show that stock and levels follow the played zone,
        // itemShopDic[1], not the furthest one.
        Run("tick 30");
        P.zoneMaxId = 2;
        P.zoneId = 1;
        P.Gold = gold;
        foreach (string id in inventory)
        {
            P.itemManager.AddToInventory(new Item(id));
        }
        Load("Map");
        Load("Shop");
    }

    [Fact]
    public void ShopShowsCurrentZoneStockAtItsLevelAndTheCash()
    {
        OpenShop(100, "Z0_I0");
        Assert.Equal("Shop", P.saveScene);
        ShopCollection stock = ShopPool.Singleton.itemShopDic[1];
        // Panels are read in live order and compared in sequence with the stock list, so the
        // display order must match the list's order.
        Item[] shown = Game.Live(typeof(VShopPanel)).Cast<VShopPanel>().Select(v => v.item).ToArray();
        Assert.Equal(stock.itemList, shown.Select(i => i.UDID));
        // Every shown item carries zone 1's level, not the level of the reached zone 2.
        Assert.All(shown, i => Assert.Equal(ZonePool.Singleton.zoneList[1].level, i.level));
        // Slot 0 of the inventory page shows the single item given to OpenShop.
        Assert.Equal("Z0_I0", Live<VItemStore>(0).item.UDID);
        Assert.Contains("text: CASH: $100", Shown());
        AssertNoErrors();
    }

    [Fact]
    public void BuyingTakesThePriceAndPutsTheItemInTheInventory()
    {
        OpenShop(1000);
        // Panel 2 is the third stock entry. Its price is read before buying, so a price of 300
        // would leave 700 of the 1000 gold.
        int price = Live<VShopPanel>(2).price;
        // The tap opens the item popup and OnPress1 confirms the purchase. The ticks let the popup
        // close and the page redraw.
        Run("call VShopPanel[2].OnTap", "call ItemPopup.OnPress1", "tick 30");
        Assert.Equal(1000 - price, P.Gold);
        // Single fails unless the inventory, empty at the start, now holds exactly one item.
        Item bought = Profile.Inventory.itemList.Single();
        Assert.Equal(ShopPool.Singleton.itemShopDic[1][2], bought.UDID);
        Assert.Equal(ZonePool.Singleton.zoneList[1].level, bought.level);
        // Assert.Same requires the slot to show the very Item instance held in the inventory.
        Assert.Same(bought, Live<VItemStore>(0).item);
        string shown = Shown();
        Assert.Contains("text: CASH: $" + (1000 - price), shown);
        // No popup may remain open after a successful buy.
        Assert.DoesNotContain("popup:", shown);
        AssertNoErrors();
    }

    [Fact]
    public void BuyingWithoutEnoughCashShowsErrorAndChangesNothing()
    {
        OpenShop(100);
        // Precondition: the first panel costs more than the 100 gold given, so the buy has to
        // fail.
        Assert.True(Live<VShopPanel>(0).price > 100);
        Run("call VShopPanel.OnTap", "call ItemPopup.OnPress1", "tick 30");
        string shown = Shown();
        // The failed buy shows a StandardPopup with an ERROR text, and neither gold nor inventory
        // changes.
        Assert.Contains("popup: StandardPopup", shown);
        Assert.Contains("text: ERROR", shown);
        Assert.Equal(100, P.Gold);
        Assert.Empty(Profile.Inventory.itemList);
        AssertNoErrors();
    }

    [Fact]
    public void SellingPaysTheSellPriceAndRedrawsThePage()
    {
        OpenShop(100, "Z1_I1", "Z0_I2");
        Item sold = Profile.Inventory.itemList[0];
        // The expected pay rounds the float SellPrice to the nearest whole gold. It must be
        // positive for the gold check to prove anything.
        int pay = Mathf.RoundToInt(sold.SellPrice);
        Assert.True(pay > 0);
        // Slot 0 holds the first item given, so this sells Z1_I1.
        Run("call VItemStore[0].OnTap", "call ItemPopup.OnPress1", "tick 30");
        Assert.Equal(100 + pay, P.Gold);
        // After the redraw the remaining item moves up into slot 0.
        Assert.Equal(new[] { "Z0_I2" }, Profile.Inventory.itemList.Select(i => i.UDID));
        Assert.Equal("Z0_I2", Live<VItemStore>(0).item.UDID);
        Assert.Contains("text: CASH: $" + (100 + pay), Shown());
        AssertNoErrors();
    }

    [Fact]
    public void EquipPutsTheItemInItsSlotAndTheReplacedOneBack()
    {
        // The first item goes to the head slot and the next two both go to the weapon slot, so the
        // third equip replaces the second.
        OpenShop(100, "Z0_I1", "Z0_I0", "Z1_I0");
        ItemCollection gear = Profile.PlayerUnitProfile.equipment;
        // Each equip takes the tapped item out of the inventory, so slot 0 always holds the next
        // item to equip. OnPress2 is the equip button.
        Run("call VItemStore[0].OnTap", "call ItemPopup.OnPress2", "tick 30");
        Assert.Equal("Z0_I1", gear[(int)ItemType.Head].UDID);
        Run("call VItemStore[0].OnTap", "call ItemPopup.OnPress2", "tick 30");
        Assert.Equal("Z0_I0", gear[(int)ItemType.Weapon].UDID);
        Run("call VItemStore[0].OnTap", "call ItemPopup.OnPress2", "tick 30");
        Assert.Equal("Z1_I0", gear[(int)ItemType.Weapon].UDID);
        // The displaced weapon Z0_I0 goes back and is now the inventory's only item.
        Assert.Equal(new[] { "Z0_I0" }, Profile.Inventory.itemList.Select(i => i.UDID));
        Assert.Equal("Z0_I0", Live<VItemStore>(0).item.UDID);
        AssertNoErrors();
    }

    [Fact]
    public void PageTabsTurnTheInventoryPages()
    {
        // Nine items with the ninth alone at slot 0 of page 2 mean eight slots a page: eight
        // copies fill page one.
        OpenShop(100, Enumerable.Repeat("Z0_I3", 8).Concat(new[] { "Z1_I5" }).ToArray());
        Assert.Contains("text: 1/2", Shown());
        Run("call ShopScene.OnTabRightStore");
        Assert.Contains("text: 2/2", Shown());
        Assert.Equal("Z1_I5", Live<VItemStore>(0).item.UDID);
        // An empty slot is drawn with an item whose UDID is the empty string.
        Assert.Equal(string.Empty, Live<VItemStore>(1).item.UDID);
        // Turning right on the last page stays at 2/2, and two left turns from page 2 stop at 1/2.
        Run("call ShopScene.OnTabRightStore");
        Assert.Contains("text: 2/2", Shown());
        Run("call ShopScene.OnTabLeftStore", "call ShopScene.OnTabLeftStore");
        Assert.Contains("text: 1/2", Shown());
        Assert.Equal("Z0_I3", Live<VItemStore>(0).item.UDID);
        AssertNoErrors();
    }

    [Fact]
    public void EscapeReturnsToMapUnlessAPopupIsOpen()
    {
        OpenShop(100);
        // Escape while the item popup is open must not leave the Shop. After OnClose, the same key
        // returns to Map.
        Run("call VShopPanel.OnTap", "tick 30", "key Escape", "tick 90");
        Assert.Equal("Shop", Application.loadedLevelName);
        Run("call ItemPopup.OnClose", "tick 30", "key Escape", "tick 90");
        Assert.Equal("Map", Application.loadedLevelName);
        AssertNoErrors();
    }
}

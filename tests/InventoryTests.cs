/*
 * Drives the Inventory screen through scripted commands and checks both the game state and the
 * text the screen shows after each step. Most tests tick once, put pieces into the first unit's
 * equipment or into the inventory, and only then open the Map and the Inventory, so the screen is
 * built from that prepared state. Actions are Run command strings that call handlers, click or
 * tick frames. Assertions compare equipment slots, inventory order, gold and the Shown() output.
 * The last test checks every item id named by shops and units, then round-trips a bag and a worn
 * piece through a save and a load.
 */
using System.Linq;
using Sonny;
using UnityEngine;
using Xunit;

/// <summary>The Inventory: the selected unit's slots, moving items between units and inventory, and the items themselves.</summary>
public class InventoryTests : GameTest
{
    /// <summary>
    /// Returns the equipment collection of the unit at that index. Indexing it with 0..3 reads or
    /// replaces one slot, and tests write through it before the screen opens so the panels draw
    /// those pieces.
    /// </summary>
    static ItemCollection Gear(int unit) { return P.UnitByIndex(unit).equipment; }

    /// <summary>
    /// Upgrade level 0 is the default, so NewItem("Z3_I8") has no upgrades; the first test relies
    /// on level 5 to light the star on slot 0 only.
    /// </summary>
    static Item NewItem(string id, int upgradeLevel = 0)
    {
        Item item = new Item(id);
        item.upgradeLevel = upgradeLevel;
        return item;
    }

    // The Inventory opened from the map; allies unlock as a story unlocks them.
    static void OpenInventory(string[] allies, params string[] inventory)
    {
        Run("tick 30");
        // Allies are unlocked and items added before any scene loads, so the Inventory is built
        // with them already present. Inventory ids keep the given order, which is the order of the
        // VItemStore entries.
        foreach (string id in allies)
        {
            P.unitManager.UnlockUnit(id);
        }
        foreach (string id in inventory)
        {
            P.itemManager.AddToInventory(new Item(id));
        }
        // The Map loads before the Inventory, the same path the player takes.
        Load("Map");
        Load("Inventory");
    }

    /// <summary>
    /// The i-th live VItemPanel, one per equipment slot (0..3) of the unit currently shown.
    /// </summary>
    static VItemPanel Slot(int i) { return Live<VItemPanel>(i); }

    static string StatsText(int unit)
    {
        ItemCollection g = Gear(unit);
        // Builds the expected stat line from the unit's summed equipment. The doubled backslash
        // puts a literal \n between stats, matching how line breaks appear in Shown() text.
        return "text: POWER +" + g.Power + "\\nDEFENSE +" + g.Defense + "\\nSPEED +" + g.Speed + "\\nVITALITY +" + g.Vitality;
    }

    /// <summary>
    /// Frames are compared by sprite name, so the expected name is read from the sprite loaded at
    /// that Resources path.
    /// </summary>
    static string SpriteName(string path) { return Resources.Load<Sprite>(path).name; }

    [Fact]
    public void InventoryShowsTheUnitsFourSlotsWithRarityFramesAndTheStar()
    {
        Run("tick 30");
        // Slots 0 and 2 get pieces and slots 1 and 3 stay empty. The test expects a green frame on
        // 0, a purple one on 2, a star only on the upgraded piece, and the empty slot 1 locked.
        Gear(0)[0] = NewItem("Z1_I1", 5);
        Gear(0)[2] = NewItem("Z3_I8");
        OpenInventory(new string[0]);
        // An empty slot's panel has a null item and maps to "", so the expected array mirrors the
        // four slots in order.
        Assert.Equal(new[] { "Z1_I1", "", "Z3_I8", "" }, Enumerable.Range(0, 4).Select(i => Slot(i).item == null ? "" : Slot(i).item.UDID));
        Assert.Equal(SpriteName("Items/iFrameGreen"), Slot(0).frame.sprite.name);
        Assert.Equal(SpriteName("Items/iFramePurple"), Slot(2).frame.sprite.name);
        Assert.Equal(new[] { true, false, false, false }, Enumerable.Range(0, 4).Select(i => Slot(i).star.activeSelf));
        Assert.True(Slot(1).buttonCore.isLocked);
        string shown = Shown();
        Assert.Contains(StatsText(0), shown);
        Assert.Contains("text: CASH: $" + P.Gold, shown);
        AssertNoErrors();
    }

    [Fact]
    public void ArrowsSwitchBetweenUnlockedUnitsAndLockAtTheEnds()
    {
        // With only S2 unlocked there are two units, and at index 0 the left arrow is locked while
        // the right one is not.
        OpenInventory(new[] { "S2" });
        ItemPanel panel = Live<ItemPanel>();
        KJButtonCore left = (KJButtonCore)Scenes.Get(panel, "playerLeftCore");
        KJButtonCore right = (KJButtonCore)Scenes.Get(panel, "playerRightCore");
        Assert.True(left.isLocked);
        Assert.False(right.isLocked);
        // Two presses with two units still end at index 1, because the second press is at the
        // upper end and the right arrow is then locked.
        Run("call ItemScene.OnPressRight", "tick 5", "call ItemScene.OnPressRight", "tick 5");
        Assert.Equal(1, Live<ItemScene>().index);
        Assert.False(left.isLocked);
        Assert.True(right.isLocked);
        UnitProfile ally = P.unitManager["S2"];
        Assert.Contains("text: " + ally.unitData.name + "  LV " + ally.level, Shown());
        // After the switch the four panels mirror the ally's equipment list in order.
        Assert.Equal(ally.equipment.itemList.Select(i => i.UDID), Enumerable.Range(0, 4).Select(i => Slot(i).item.UDID));
        AssertNoErrors();
    }

    [Fact]
    public void EquipFromTheInventorySwapsWithTheWornPieceAndRedraws()
    {
        Run("tick 30");
        Gear(0)[0] = NewItem("Z0_I0");
        OpenInventory(new string[0], "Z1_I0");
        // Taps the first store entry, the Z1_I0 added to the inventory, which opens its item
        // popup.
        Run("call VItemStore[0].OnTap");
        // The card compares with the piece the unit wears in that slot.
        Assert.Contains("text: EQUIPPED: " + Gear(0)[0].name.ToUpper(), Shown());
        // On an inventory piece OnPress2 equips it. The worn Z0_I0 takes its place as the
        // inventory's only entry, the panel and store redraw, and the popup closes.
        Run("call ItemPopup.OnPress2", "tick 30");
        Assert.Equal("Z1_I0", Gear(0)[0].UDID);
        Assert.Equal(new[] { "Z0_I0" }, Profile.Inventory.itemList.Select(i => i.UDID));
        Assert.Equal("Z1_I0", Slot(0).item.UDID);
        Assert.Equal("Z0_I0", Live<VItemStore>(0).item.UDID);
        string shown = Shown();
        Assert.Contains(StatsText(0), shown);
        Assert.DoesNotContain("popup:", shown);
        AssertNoErrors();
    }

    [Fact]
    public void UnequipPutsThePieceAtTheInventoryEnd()
    {
        Run("tick 30");
        // Slot 1 holds Z1_I3 while the inventory already holds Z0_I0, so the unequipped piece must
        // land after it, at index 1.
        Gear(0)[1] = NewItem("Z1_I3");
        OpenInventory(new string[0], "Z0_I0");
        // On a worn piece's popup OnPress1 unequips it.
        Run("call VItemPanel[1].OnTap", "call ItemPopup.OnPress1", "tick 30");
        // The emptied slot still holds an item whose UDID is empty, so reading UDID here does not
        // throw.
        Assert.Equal(string.Empty, Gear(0)[1].UDID);
        Assert.True(Slot(1).buttonCore.isLocked);
        Assert.Equal(new[] { "Z0_I0", "Z1_I3" }, Profile.Inventory.itemList.Select(i => i.UDID));
        Assert.Equal("Z1_I3", Live<VItemStore>(1).item.UDID);
        Assert.Contains(StatsText(0), Shown());
        AssertNoErrors();
    }

    [Fact]
    public void MovingAPieceToAnotherUnitSendsThatUnitsPieceToTheInventory()
    {
        Run("tick 30");
        Gear(0)[0] = NewItem("Z1_I0");
        OpenInventory(new[] { "S2" });
        // Captured before the move. The ally's own slot-0 weapon is the piece that must end up in
        // the inventory, and it is compared by reference.
        Item allyWeapon = Gear(1)[0];
        // The popup's unit arrow picks the next unit (S2), and equip-to-another then moves the
        // piece onto it.
        Run("call VItemPanel[0].OnTap", "call ItemPopup.OnUnitRight", "call ItemPopup.OnEquipToAnother", "tick 30");
        Assert.Equal(string.Empty, Gear(0)[0].UDID);
        Assert.Equal("Z1_I0", Gear(1)[0].UDID);
        Assert.Equal(new[] { allyWeapon }, Profile.Inventory.itemList);
        // Unit 0's slot is empty but Slot(0) shows Z1_I0, so the screen now shows the receiving
        // unit; its stats are checked next.
        Assert.Equal("Z1_I0", Slot(0).item.UDID);
        Assert.Contains(StatsText(1), Shown());
        AssertNoErrors();
    }

    [Fact]
    public void SellingAsksFirstThenPaysTheSellPrice()
    {
        OpenInventory(new string[0], "Z3_I2");
        // The expected payment is the sell price rounded to an int. It is read before the sale
        // removes the item.
        int pay = Mathf.RoundToInt(Profile.Inventory.itemList[0].SellPrice);
        int gold = P.Gold;
        // On an inventory piece OnPress1 asks for confirmation, and gold stays unchanged until the
        // confirm popup's button2 is pressed.
        Run("call VItemStore[0].OnTap", "call ItemPopup.OnPress1", "tick 30");
        Assert.Contains("text: CONFIRM SELL", Shown());
        Assert.Equal(gold, P.Gold);
        Press(Field<KJMenuButton>(Live<StandardPopup>(), "button2"));
        Run("tick 30");
        Assert.Equal(gold + pay, P.Gold);
        Assert.Empty(Profile.Inventory.itemList);
        string shown = Shown();
        Assert.Contains("text: CASH: $" + (gold + pay), shown);
        Assert.DoesNotContain("popup:", shown);
        AssertNoErrors();
    }

    [Fact]
    public void RightClickEquipsAndUnequips()
    {
        OpenInventory(new string[0], "Z0_I3");
        // Right clicking a store entry equips Z0_I3 into slot 3 and empties the inventory. Right
        // clicking that panel sends the piece back.
        Run("click VItemStore 0 right", "tick 30");
        Assert.Equal("Z0_I3", Gear(0)[3].UDID);
        Assert.Empty(Profile.Inventory.itemList);
        Run("click VItemPanel 3 right", "tick 30");
        Assert.Equal(string.Empty, Gear(0)[3].UDID);
        Assert.Equal("Z0_I3", Profile.Inventory.itemList.Single().UDID);
        AssertNoErrors();
    }

    [Fact]
    public void AnAllysAbilityListOpensButNotThePlayers()
    {
        OpenInventory(new[] { "S2" });
        // At index 0 the unit shown is the player, and ShowAbilityList opens no popup. After
        // moving right to S2 the same call opens UnitAbilityPopup with the name upper-cased.
        Run("call ItemPanel.ShowAbilityList", "tick 30");
        Assert.DoesNotContain("popup:", Shown());
        Run("call ItemScene.OnPressRight", "call ItemPanel.ShowAbilityList", "tick 30");
        string shown = Shown();
        Assert.Contains("popup: UnitAbilityPopup", shown);
        Assert.Contains("text: " + P.unitManager["S2"].unitData.name.ToUpper(), shown);
        AssertNoErrors();
    }

    [Fact]
    public void HoverShowsTheTooltipThatFollowsThePointerAndFlipsNearTheLeftEdge()
    {
        OpenInventory(new string[0], "Z1_I1");
        KJTooltipListener listener = Live<VItemStore>(0).tooltips;
        HoverTooltips tip = (HoverTooltips)Scenes.Get(listener, "hoverTooltips");
        Assert.False(tip.gameObject.activeSelf);
        EngineHost.MousePosition = new Vector3(800, 300, 0);
        listener.HoverIn();
        Run("tick 60");
        Assert.True(tip.gameObject.activeSelf);
        Assert.Contains("text: UNCOMMON WEAPON", Shown());
        // Right of 480 (three panel widths) the panel sits 175 left of the pointer, 20 above it.
        Assert.Equal(800 - 175, tip.transform.position.x, 1);
        Assert.Equal(320, tip.transform.position.y, 1);
        // At x 100, left of 480, the panel flips to the pointer's right: 100 + 190 = 290.
        EngineHost.MousePosition = new Vector3(100, 300, 0);
        Run("tick 60");
        Assert.Equal(100 + 190, tip.transform.position.x, 1);
        // HoverOut hides the tooltip at once, without a tick.
        listener.HoverOut();
        Assert.False(tip.gameObject.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void ItemsNamedByShopsAndUnlocksAreRealAndSurviveTheSave()
    {
        Run("tick 30");
        // Every item listed in each shop, plus each unit's UID with 0..3 appended, one id per
        // slot.
        var ids = ShopPool.Singleton.itemShopDic.Values.SelectMany(s => s.itemList)
            .Concat(P.unitManager.AllUnits.SelectMany(u => Enumerable.Range(0, 4).Select(i => u.UID + i)));
        foreach (string id in ids)
        {
            Item item = new Item(id);
            // Each id must give a named item whose icon is its id, with a positive sell price and
            // at least one stat. Raising its level by 5 must raise power plus defense.
            Assert.NotEqual(string.Empty, item.name);
            Assert.Equal(id, item.icon);
            Assert.True(item.SellPrice > 0 && item.Power + item.Defense + item.Speed + item.Vitality > 0, id);
            float power = item.Power + item.Defense;
            item.level += 5;
            Assert.True(item.Power + item.Defense > power, id);
        }
        // Kept by the Map's save and read back by picking the slot on the Load screen.
        Item[] bag = { NewItem("Z5_I4", 3), NewItem("SECRET3") };
        // The second bag item keeps a raised level, so the round trip covers level as well as
        // upgrade level.
        bag[1].level = 12;
        Item worn = NewItem("Z1_I1", 2);
        P.itemManager.AddToInventory(bag[0]);
        P.itemManager.AddToInventory(bag[1]);
        Gear(0)[0] = worn;
        Load("Map");
        Load("Load");
        // Picking the first plate reloads that slot. The items come back as new objects (NotSame)
        // but encode the same.
        Run("call SaveLoadPlate[0].OnPick", "tick 120");
        Assert.NotSame(bag[0], Profile.Inventory.itemList[0]);
        Assert.Equal(bag.Select(Item.Encode), Profile.Inventory.itemList.Select(Item.Encode));
        // Empty slots encode as ",0,0", so the worn piece's encoding comes first and the other
        // three are empty.
        Assert.Equal(new[] { Item.Encode(worn), ",0,0", ",0,0", ",0,0" }, Gear(0).itemList.Select(Item.Encode));
        Assert.Equal(worn.Power, Gear(0).Power);
        AssertNoErrors();
    }
}

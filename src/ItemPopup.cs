using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item's card: picture, name, level, stats and up to three actions. In the Inventory it can
/// switch the unit being equipped; it can show the piece that unit already wears in that slot.
/// </summary>
public class ItemPopup : KJPopUpContent
{
    [SerializeField]
    Image image;
    [SerializeField]
    Image frame;
    [SerializeField]
    Text nameField;
    [SerializeField]
    Text statsField;
    [SerializeField]
    Text compareField;
    [SerializeField]
    Text priceField;
    // The selected unit's name, between the unit arrows.
    [SerializeField]
    Text unitField;
    // Each button is its label's object.
    [SerializeField]
    Text button1;
    [SerializeField]
    Text button2;
    [SerializeField]
    Text equipToAnotherButton;

    Item item;
    KJ.VoidDelegate onPress1;
    KJ.VoidDelegate onPress2;
    KJ.VoidDelegate onEquipToAnother;
    bool showCompare;
    ItemScene itemController;
    ShopScene shopScene;
    int ownerIndex;

    /// <summary>
    /// A button with no delegate is hidden. hasPrice shows the price row, canSelectUnit the unit
    /// arrows (they move itemController.index), showCompare the selected unit's piece in the same
    /// slot. onEquipToAnother is offered once another unit is selected.
    /// </summary>
    public static ItemPopup Deploy(Item item, string label1, KJ.VoidDelegate onPress1, string label2, KJ.VoidDelegate onPress2,
        bool hasPrice, bool canSelectUnit, bool showCompare, ItemScene itemController, ShopScene shopScene, KJ.VoidDelegate onEquipToAnother)
    {
        ItemPopup p = KJPopUp.GetNew<ItemPopup>("ItemPopup");
        p.item = item;
        p.onPress1 = onPress1;
        p.onPress2 = onPress2;
        p.onEquipToAnother = onEquipToAnother;
        p.showCompare = showCompare;
        p.itemController = itemController;
        p.shopScene = shopScene;
        p.ownerIndex = p.UnitIndex;

        p.image.sprite = item.sprite;
        p.frame.sprite = ItemStore.FrameFor(item);
        p.nameField.text = item.name.ToUpper();
        p.statsField.text = StatsOf(item);
        p.button1.text = label1;
        p.button2.text = label2;
        p.equipToAnotherButton.text = "Equip";
        p.button2.gameObject.SetActive(onPress2 != null);
        p.priceField.gameObject.SetActive(hasPrice);
        p.SetPrice(Mathf.RoundToInt(item.SellPrice));
        p.unitField.gameObject.SetActive(canSelectUnit && itemController != null);
        p.CalibrateUnit();

        KJPopUp.Deploy(p);
        return p;
    }

    public void SetPrice(int price)
    {
        priceField.text = "$" + price;
    }

    /// <summary>
    /// Level, rarity, type and every stat the item gives.
    /// </summary>
    public static string StatsOf(Item item)
    {
        string s = "LEVEL " + item.level + " " + item.rarity.ToString().ToUpper() + " " + item.itemType.ToString().ToUpper();
        if (item.upgradeLevel > 0) s += " +" + item.upgradeLevel;
        if (item.Power > 0) s += "\nPOWER +" + item.Power;
        if (item.Defense > 0) s += "\nDEFENSE +" + item.Defense;
        if (item.Speed > 0) s += "\nSPEED +" + item.Speed;
        if (item.Vitality > 0) s += "\nVITALITY +" + item.Vitality;
        if (item.HitFlat > 0) s += "\nHIT +" + item.HitFlat;
        if (item.CritFlat > 0) s += "\nCRIT +" + item.CritFlat;
        foreach (var element in item.elementDict)
        {
            s += "\n" + element.Key.ToString().ToUpper() + (element.Value.power > 0 ? " POWER +" + element.Value.power : " DEFENSE +" + element.Value.defense) + "%";
        }
        return s;
    }

    int UnitIndex
    {
        get
        {
            if (itemController != null) return itemController.index;
            return shopScene != null ? shopScene.currentCharIndex : 0;
        }
    }

    void CalibrateUnit()
    {
        UnitProfile unit = Profile.Singleton.UnitByIndex(UnitIndex);
        unitField.text = unit.unitData.name;
        // Once another unit is selected, the owner's piece can only move to it.
        bool moving = onEquipToAnother != null && UnitIndex != ownerIndex;
        equipToAnotherButton.gameObject.SetActive(moving);
        button1.gameObject.SetActive(onPress1 != null && !moving);

        compareField.text = string.Empty;
        if (showCompare)
        {
            Item worn = unit.equipment[(int)item.itemType];
            if (worn != item && worn.UDID != string.Empty)
            {
                compareField.text = "EQUIPPED: " + worn.name.ToUpper() + "\n" + StatsOf(worn);
            }
        }
    }

    public void OnPress1()
    {
        onPress1();
    }

    public void OnPress2()
    {
        onPress2();
    }

    public void OnEquipToAnother()
    {
        onEquipToAnother();
    }

    public void OnUnitLeft()
    {
        itemController.OnPressLeft();
        CalibrateUnit();
    }

    public void OnUnitRight()
    {
        itemController.OnPressRight();
        CalibrateUnit();
    }

    public void OnClose()
    {
        KJPopUp.Close();
    }
}

/*
 * Builds equipment from comma-separated rows, which are parsed into a shared dictionary the first
 * time an item with a non-empty id is made. The constructor reads name, type, rarity, base level
 * and an optional element bonus from the id's row. Power, Defense, Vitality, Speed, Hit, Crit and
 * the sell price are worked out on every read, but the element bonus is fixed at construction from
 * rarity alone. Encode and Decode turn an item into an "id,level,upgradeLevel" string and back.
 */
using System;
using System.Collections.Generic;
using Sonny;
using UnityEngine;

/// <summary>
/// One piece of equipment built from its id in the item table. Its stats come from level,
/// upgradeLevel, type and rarity, so an upgrade or a new level shows at once.
/// </summary>
public class Item
{
    public string UDID = string.Empty;
    public string name = string.Empty;
    /// <summary>
    /// Stays for an empty id because the constructor returns before replacing it with the id, so
    /// sprite then loads Items/iSlot.
    /// </summary>
    public string icon = "iSlot";
    public ItemType itemType;
    public ItemRarity rarity;
    public int level;
    /// <summary>
    /// Added to level in every stat, and it adds 20% of the base to the sell price per step.
    /// </summary>
    public int upgradeLevel;
    public Dictionary<Element, ElementData> elementDict = new Dictionary<Element, ElementData>();
    public AbilityMechanic mechanic;
    // Set on loot until the inventory shows it; not saved.
    public bool isNew;

    /// <summary>
    /// The empty slot: no id, level 0, so every stat and the price are 0.
    /// </summary>
    public static readonly Item NullItem = new Item(string.Empty);

    /// <summary>
    /// Built once and shared by all items; a duplicated id in definitions would make Dictionary.Add
    /// throw on that first build.
    /// </summary>
    static Dictionary<string, string[]> table;

    // id, name, type (Weapon/Head/Body/Accessory), rarity (Common/Uncommon/Rare/Secret), element, level
    static readonly string[] definitions = {
        "Z0_I0,Scrap Blade,W,C,-,1", "Z0_I1,Scrap Helm,H,C,-,1", "Z0_I2,Scrap Vest,B,C,-,1", "Z0_I3,Scrap Ring,A,C,-,1",
        "Z1_I0,Shell Blade,W,C,-,4", "Z1_I1,Shell Hammer,W,U,Frost,4", "Z1_I2,Shell Helm,H,C,-,4", "Z1_I3,Shell Hood,H,U,Frost,4",
        "Z1_I4,Shell Vest,B,C,-,4", "Z1_I5,Shell Plate,B,U,Frost,4", "Z1_I6,Shell Ring,A,C,-,4", "Z1_I7,Shell Charm,A,U,Frost,4",
        "Z2_I0,Vine Blade,W,C,-,7", "Z2_I1,Vine Hammer,W,U,Nature,7", "Z2_I2,Vine Helm,H,C,-,7", "Z2_I3,Vine Hood,H,U,Nature,7",
        "Z2_I4,Vine Vest,B,C,-,7", "Z2_I5,Vine Plate,B,U,Nature,7", "Z2_I6,Vine Ring,A,C,-,7", "Z2_I7,Vine Charm,A,U,Nature,7",
        "Z3_I0,Cinder Blade,W,C,-,10", "Z3_I1,Cinder Hammer,W,U,Fire,10", "Z3_I2,Cinder Staff,W,R,Fire,10", "Z3_I3,Cinder Helm,H,C,-,10",
        "Z3_I4,Cinder Hood,H,U,Fire,10", "Z3_I5,Cinder Visor,H,R,Fire,10", "Z3_I6,Cinder Vest,B,C,-,10", "Z3_I7,Cinder Plate,B,U,Fire,10",
        "Z3_I8,Cinder Robe,B,R,Fire,10", "Z3_I9,Cinder Ring,A,C,-,10", "Z3_I10,Cinder Charm,A,U,Fire,10", "Z3_I11,Cinder Band,A,R,Fire,10",
        "Z4_I1,Moss Blade,W,C,-,13", "Z4_I2,Moss Hammer,W,U,Nature,13", "Z4_I3,Moss Staff,W,R,Nature,13", "Z4_I4,Moss Helm,H,C,-,13",
        "Z4_I5,Moss Hood,H,U,Nature,13", "Z4_I6,Moss Visor,H,R,Nature,13", "Z4_I7,Moss Vest,B,C,-,13", "Z4_I8,Moss Plate,B,U,Nature,13",
        "Z4_I9,Moss Robe,B,R,Nature,13", "Z4_I10,Moss Ring,A,C,-,13", "Z4_I11,Moss Charm,A,U,Nature,13", "Z4_I12,Moss Band,A,R,Nature,13",
        "Z5_I1,Volt Blade,W,C,-,16", "Z5_I2,Volt Hammer,W,U,Lightning,16", "Z5_I3,Volt Staff,W,U,Lightning,16", "Z5_I4,Volt Claw,W,R,Lightning,16",
        "Z5_I5,Volt Helm,H,C,-,16", "Z5_I6,Volt Hood,H,U,Lightning,16", "Z5_I7,Volt Visor,H,U,Lightning,16", "Z5_I8,Volt Crown,H,R,Lightning,16",
        "Z5_I9,Volt Vest,B,C,-,16", "Z5_I10,Volt Plate,B,U,Lightning,16", "Z5_I11,Volt Robe,B,U,Lightning,16", "Z5_I12,Volt Mail,B,R,Lightning,16",
        "Z5_I13,Volt Ring,A,C,-,16", "Z5_I14,Volt Charm,A,U,Lightning,16", "Z5_I15,Volt Band,A,U,Lightning,16", "Z5_I16,Volt Amulet,A,R,Lightning,16",
        "Z7_I1,Grave Blade,W,C,-,19", "Z7_I2,Grave Hammer,W,U,Shadow,19", "Z7_I3,Grave Staff,W,U,Shadow,19", "Z7_I4,Grave Claw,W,R,Shadow,19",
        "Z7_I5,Grave Helm,H,C,-,19", "Z7_I6,Grave Hood,H,U,Shadow,19", "Z7_I7,Grave Visor,H,U,Shadow,19", "Z7_I8,Grave Crown,H,R,Shadow,19",
        "Z7_I9,Grave Vest,B,C,-,19", "Z7_I10,Grave Plate,B,U,Shadow,19", "Z7_I11,Grave Robe,B,U,Shadow,19", "Z7_I12,Grave Mail,B,R,Shadow,19",
        "Z7_I13,Grave Ring,A,C,-,19", "Z7_I14,Grave Charm,A,U,Shadow,19", "Z7_I15,Grave Band,A,U,Shadow,19", "Z7_I16,Grave Amulet,A,R,Shadow,19",
        "Z8_I1,Elite Blade,W,C,-,22", "Z8_I2,Elite Hammer,W,U,Physical,22", "Z8_I3,Elite Staff,W,U,Physical,22", "Z8_I4,Elite Claw,W,R,Physical,22",
        "Z8_I5,Elite Helm,H,C,-,22", "Z8_I6,Elite Hood,H,U,Physical,22", "Z8_I7,Elite Visor,H,U,Physical,22", "Z8_I8,Elite Crown,H,R,Physical,22",
        "Z8_I9,Elite Vest,B,C,-,22", "Z8_I10,Elite Plate,B,U,Physical,22", "Z8_I11,Elite Robe,B,U,Physical,22", "Z8_I12,Elite Mail,B,R,Physical,22",
        "Z8_I13,Elite Ring,A,C,-,22", "Z8_I14,Elite Charm,A,U,Physical,22", "Z8_I15,Elite Band,A,U,Physical,22", "Z8_I16,Elite Amulet,A,R,Physical,22",
        "Z9_I1,Void Blade,W,C,-,25", "Z9_I2,Void Hammer,W,U,Shadow,25", "Z9_I3,Void Staff,W,U,Shadow,25", "Z9_I4,Void Claw,W,R,Shadow,25",
        "Z9_I5,Void Helm,H,C,-,25", "Z9_I6,Void Hood,H,U,Shadow,25", "Z9_I7,Void Visor,H,U,Shadow,25", "Z9_I8,Void Crown,H,R,Shadow,25",
        "Z9_I9,Void Vest,B,C,-,25", "Z9_I10,Void Plate,B,U,Shadow,25", "Z9_I11,Void Robe,B,U,Shadow,25", "Z9_I12,Void Mail,B,R,Shadow,25",
        "Z9_I13,Void Ring,A,C,-,25", "Z9_I14,Void Charm,A,U,Shadow,25", "Z9_I15,Void Band,A,U,Shadow,25", "Z9_I16,Void Amulet,A,R,Shadow,25",
        "S10,Patched Blade,W,C,-,1", "S11,Patched Helm,H,C,-,1", "S12,Patched Vest,B,C,-,1", "S13,Patched Ring,A,C,-,1",
        "S20,Veteran Blade,W,C,-,1", "S21,Veteran Helm,H,C,-,1", "S22,Veteran Vest,B,C,-,1", "S23,Veteran Ring,A,C,-,1",
        "E10,Ranger Blade,W,C,-,1", "E11,Ranger Helm,H,C,-,1", "E12,Ranger Vest,B,C,-,1", "E13,Ranger Ring,A,C,-,1",
        "E20,Warden Blade,W,C,-,1", "E21,Warden Helm,H,C,-,1", "E22,Warden Vest,B,C,-,1", "E23,Warden Ring,A,C,-,1",
        "E30,Mystic Blade,W,C,-,1", "E31,Mystic Helm,H,C,-,1", "E32,Mystic Vest,B,C,-,1", "E33,Mystic Ring,A,C,-,1",
        "SECRET0,Patient Fang,W,S,Physical,1", "SECRET1,Strand Crown,H,S,Frost,4", "SECRET2,Jungle Hide,B,S,Nature,7", "SECRET3,Furnace Core,A,S,Fire,10",
        "SECRET4,Hidden Thorn,W,S,Nature,13", "SECRET5,Storm Halo,H,S,Lightning,16", "SECRET6,Baron's Shroud,B,S,Shadow,19", "SECRET7,Hornet Sigil,A,S,Physical,22",
        "SECRET8,Ashen Edge,W,S,Fire,25",
    };

    public Item(string udid)
    {
        UDID = udid;
        // Returning before the table is touched matters. NullItem is initialised before
        // definitions in textual order, so definitions is still null at that moment and the loop
        // below would throw.
        if (udid == string.Empty) return;
        if (table == null)
        {
            table = new Dictionary<string, string[]>();
            foreach (string row in definitions)
            {
                string[] cols = row.Split(',');
                table.Add(cols[0], cols);
            }
        }
        // An id missing from the table throws KeyNotFoundException, including an unknown id that
        // reaches this constructor through Decode.
        string[] def = table[udid];
        name = def[1];
        icon = udid;
        // The letter's position is cast to ItemType, so this needs ItemType in the W, H, B, A
        // order the column comment gives. For example, H gives 1, and a letter that is not in the
        // string gives -1.
        itemType = (ItemType)"WHBA".IndexOf(def[2]);
        // The same mapping gives C 0, U 1, R 2, S 3. RarityFactor indexes an array with this
        // value, so a -1 from an unknown letter would throw there.
        rarity = (ItemRarity)"CURS".IndexOf(def[3]);
        // The table's level is only a default, and both Decode and ResetShopItem overwrite it.
        level = int.Parse(def[5]);
        if (def[4] != "-")
        {
            // Weapons add to the element's power, armour and accessories to its defense (percent).
            ElementData data = new ElementData();
            // Gives 5 per rarity step, from Common 5 to Secret 20; for example, Shell Hammer (W,
            // U, Frost) gets Frost power 10. upgradeLevel never changes this value.
            float value = 5 * (1 + (int)rarity);
            if (itemType == ItemType.Weapon) data.power = value; else data.defense = value;
            // The column text must match an Element name exactly, or Enum.Parse throws.
            elementDict.Add((Element)Enum.Parse(typeof(Element), def[4]), data);
        }
    }

    public Sprite sprite
    {
        // Loads on every read with no caching, and returns null if the sprite is missing.
        get { return Resources.Load<Sprite>("Items/" + icon); }
    }

    float RarityFactor
    {
        // Indexed by rarity: Common 1, Uncommon 1.25, Rare 1.5, Secret 2.
        get { return new float[] { 1f, 1.25f, 1.5f, 2f }[(int)rarity]; }
    }

    float Stat(ItemType type, float factor)
    {
        // Returns zero unless the item is of the given type, so each stat below has at most one
        // non-zero term. Mathf.Round sends .5 to the even neighbour. For example, an Uncommon Head
        // at level 4 with one upgrade gives 5*1.25 = 6.25, so 6 Defense and 6 Vitality; its Speed
        // is 3.125, which rounds to 3.
        return itemType == type ? Mathf.Round((level + upgradeLevel) * RarityFactor * factor) : 0;
    }

    /// <summary>
    /// A Rare weapon at level 10 gives round(10*1.5*2) = 30 Power, and an accessory gets a quarter
    /// of that rate.
    /// </summary>
    public float Power { get { return Stat(ItemType.Weapon, 2f) + Stat(ItemType.Accessory, 0.5f); } }
    public float Defense { get { return Stat(ItemType.Head, 1f) + Stat(ItemType.Body, 2f); } }
    public float Vitality { get { return Stat(ItemType.Head, 1f) + Stat(ItemType.Body, 1.5f); } }
    public float Speed { get { return Stat(ItemType.Accessory, 1f) + Stat(ItemType.Head, 0.5f); } }
    /// <summary>
    /// The level &gt; 0 check keeps the empty slot at 0 whatever its default type. Otherwise the
    /// value is 1 per rarity step, from Common 1 to Secret 4, whatever the level or upgrades.
    /// </summary>
    public float HitFlat { get { return (level > 0 && itemType == ItemType.Weapon) ? 1 + (int)rarity : 0; } }
    public float CritFlat { get { return (level > 0 && itemType == ItemType.Accessory) ? 1 + (int)rarity : 0; } }

    public float SellPrice
    {
        // Takes half the fight gold for the level, scaled by rarity and by upgrades. For example,
        // level 4, Uncommon, one upgrade gives 90*1.25*1.2*0.5 = 67.5, which ItemPopup rounds to
        // 68.
        get { return level > 0 ? Formula.GoldValue(level) * RarityFactor * (1 + 0.2f * upgradeLevel) * 0.5f : 0; }
    }

    /// <summary>
    /// "id,level,upgradeLevel"; the empty slot gives ",0,0".
    /// </summary>
    public static string Encode(Item item)
    {
        // isNew, name and the element bonus are not written, because Decode rebuilds them from the
        // table by id. Table ids hold no commas, which the split in Decode depends on.
        return item.UDID + "," + item.level + "," + item.upgradeLevel;
    }

    public static Item Decode(string decodeString)
    {
        string[] parts = decodeString.Split(',');
        // Every empty slot decodes to the same NullItem instance, so a change made through one of
        // them shows on all.
        if (parts[0] == string.Empty) return NullItem;
        Item item = new Item(parts[0]);
        // The saved level and upgradeLevel replace the table's values. A string that is too short
        // or holds non-numeric fields throws here.
        item.level = int.Parse(parts[1]);
        item.upgradeLevel = int.Parse(parts[2]);
        return item;
    }
}

/*
 * Wraps a list of items, turns it into a "#IC#"-separated string and back, and sums the items'
 * stats, mechanics and per-element power and defense. Encode pads its output to at least four
 * entries with the null item's encoding, and Decode splits that string back, so the slot count
 * survives a round trip. The stat properties rebuild their totals from itemList on every read, so
 * they never go stale after Add or an indexer write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sonny;
using UnityEngine;

public class ItemCollection {
    public List<Item> itemList = new List<Item>();
    public ItemCollection() { }
    public int Length {
        get { return itemList.Count;}
    }

    /// <summary>
    /// Writes max(4, Length) entries. Two items give item0#IC#item1#IC#null#IC#null, and six items
    /// give six entries with no padding. An empty collection skips the loop and yields *NULL*.
    /// </summary>
    public static string Encode(ItemCollection itemCollection)
    {
        string newString = string.Empty;
        int n = 4;
        if(itemCollection.Length > n)
        {
            n = itemCollection.Length;
        }

        if(itemCollection.Length > 0)
        {
            for (int i = 0; i < n; i++)
            {
                if(itemCollection.itemList.Count > i)
                {
                    newString += Item.Encode(itemCollection.itemList[i]);

                }else
                {
                    newString += Item.Encode(Item.NullItem);
                }

                // Puts a separator only between entries, so n entries carry n - 1 separators and
                // Split in Decode returns exactly n pieces.
                if(i != n - 1)
                {
                    newString += "#IC#";
                }
            }
        }

        if(string.IsNullOrEmpty(newString))
        {
            newString = "*NULL*";
        }

        return newString;
    }

    public static ItemCollection Decode(string decodeString)
    {
        ItemCollection itemCollection = new ItemCollection();

        // A string holding *NULL* anywhere decodes to an empty collection. Otherwise each piece,
        // padding included, becomes one item, so a padded encoding comes back with four items.
        if(!decodeString.Contains("*NULL*"))
        {
            string[] itemStrings = decodeString.Split(new string[] {"#IC#"}, StringSplitOptions.None);

            foreach (string itemString in itemStrings)
            {
                itemCollection.Add(Item.Decode(itemString));
            }
        }
        Debug.Log("collection count = " + itemCollection.Length + "   " + decodeString);

        return itemCollection;
    }

    /// <summary>
    /// Reads and replaces existing positions only; an index at or past Length throws from the list
    /// instead of growing it.
    /// </summary>
    public Item this[int index] 
    {
      get {
          return itemList[index];
      }
      set {
          itemList[index] = value;
      }
    }

    public void Add(Item item)
    {
        itemList.Add(item);
    }

    /// <summary>
    /// Builds a new list on each read and leaves out items without a mechanic.
    /// </summary>
    public List<AbilityMechanic> Mechanics
    {
        get
        {
            List<AbilityMechanic> mechanicList = new List<AbilityMechanic>();
            foreach (var item in itemList)
            {
                if(item.mechanic != null)
                {
                    mechanicList.Add(item.mechanic);
                }
            }
            return mechanicList;
        }
    }

    /// <summary>
    /// Seeds all six elements with fresh ElementData, so every key is present even when there are
    /// no items, then adds each item's per-element power and defense. An item key outside these six
    /// throws KeyNotFoundException.
    /// </summary>
    public Dictionary<Element, ElementData> ElementDict
    {   get
        {
            Dictionary<Element, ElementData> newDict =
                new Dictionary<Element, ElementData>();
            newDict.Add(Element.Physical, new ElementData());
            newDict.Add(Element.Fire, new ElementData());
            newDict.Add(Element.Frost, new ElementData());
            newDict.Add(Element.Lightning, new ElementData());
            newDict.Add(Element.Nature, new ElementData());
            newDict.Add(Element.Shadow, new ElementData());

            foreach (var item in itemList)
            {
                foreach (var itemEdict in item.elementDict)
                {
                    newDict[itemEdict.Key].power += itemEdict.Value.power;
                    newDict[itemEdict.Key].defense += itemEdict.Value.defense;
                }
            }
            return newDict;
        }
    }

    public float Power
    {
        get
        {
            float total = 0;
            foreach (var item in itemList)
            {
                total += item.Power;
            }
            return total;
        }
    }

    public float Defense
    {
        get
        {
            float total = 0;
            foreach (var item in itemList)
            {
                total += item.Defense;
            }
            return total;
        }
    }

    public float Speed
    {
        get
        {
            float total = 0;
            foreach (var item in itemList)
            {
                total += item.Speed;
            }
            return total;
        }
    }

    public float Vitality
    {
        get
        {
            float total = 0;
            foreach (var item in itemList)
            {
                total += item.Vitality;
            }
            return total;
        }
    }

    public float HitFlat
    {
        get
        {
            float total = 0;
            foreach (var item in itemList)
            {
                total += item.HitFlat;
            }
            return total;
        }
    }

    public float CritFlat
    {
        get
        {
            float total = 0;
            foreach (var item in itemList)
            {
                total += item.CritFlat;
            }
            return total;
        }
    }

}

/*
 * Grades an item's rarity; ItemStore picks the slot frame colour from it.
 */
namespace Sonny
{
    public enum ItemRarity { Common, Uncommon, Rare, Secret }
}

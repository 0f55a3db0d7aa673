namespace Sonny
{
    /// <summary>
    /// Equipment slot of an item; the slot order is Weapon 0, Head 1, Body 2, Accessory 3.
    /// </summary>
    public enum ItemType { Weapon, Head, Body, Accessory }
}

/*
 * A for-sale item slot in the shop. Tapping opens an ItemPopup with a Buy button showing price.
 * BuyItem can also be reached by right-click. It checks and deducts the profile's gold, has
 * ShopPanel buy the item at index, refreshes the cash label and the item store, and closes the
 * popup. If gold is short, it shows an error popup instead. ShopPanel, ItemStore and ShopScene are
 * found by GameObject name on first use and cached; a lookup throws if its object is missing.
 */
using UnityEngine;
using PELVODEX;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VShopPanel : KJUIObject, IPointerClickHandler
{
    [SerializeField]
    Image image;

    [SerializeField]
    Image bg;

    [SerializeField]
    Image frame;

    [SerializeField]
    Image icon;
    public Sprite Icon
    {
        set
        {
            icon.sprite = value;
        }
    }

    public Sprite Frame
    {
        set
        {
            frame.sprite = value;
        }
    }

    Item _item;
    public Item item
    {
        get
        {
            return _item;
        }

        set
        {
            _item = value;
            // The setter reads _item.sprite, so assigning null throws a NullReferenceException.
            image.sprite = _item.sprite;

            tooltips.SetItem(value);
        }
    }

    public Image SetImage
    {
        set
        {
            image.sprite = value.sprite;
        }
    }

    public int index;
    /// <summary>
    /// price defaults to 250. The same value feeds the popup label, SetPrice and the gold check in
    /// BuyItem.
    /// </summary>
    public int price = 250;
    public KJTooltipListener tooltips;
    public KJButtonCore buttonCore;

    ItemPopup itemPopup;
    ShopPanel _shopPanel;
    public ShopPanel ShopPanel
    {
        get
        {
            if (_shopPanel == null)
            {
                _shopPanel = GameObject.Find("ShopPanel").GetComponent<ShopPanel>();
            }
            return _shopPanel;
        }
    }

    ItemStore _itemStore;
    public ItemStore ItemStore
    {
        get
        {
            if (_itemStore == null)
            {
                _itemStore = GameObject.Find("ItemStore").GetComponent<ItemStore>();
            }
            return _itemStore;
        }
    }

    ShopScene _shopScene;
    public ShopScene ShopScene
    {
        get
        {
            if (_shopScene == null)
            {
                _shopScene = GameObject.Find("Shop Controller").GetComponent<ShopScene>();
            }
            return _shopScene;
        }
    }

    public void Start()
    {
        buttonCore.SetDragEndDelegate(DragEnd);
    }

    public void OnTap()
    {
        // The popup that Deploy returns is kept so its price can be set once it exists.
        itemPopup = ItemPopup.Deploy(item, "Buy for $" + this.price, BuyItem, string.Empty, null, true, false, true, null, this.ShopScene, null);
        itemPopup.SetPrice(price);
    }

    public void BuyItem()
    {
        // Gold equal to the price is enough: with 250 gold and a price of 250, the purchase goes
        // through and leaves 0.
        if (Profile.Singleton.Gold >= price)
        {
            // Gold is deducted before CalibrateGold runs, so the label shows the new total.
            Profile.Singleton.Gold -= price;
            KJCanary.PlaySoundEffect("SellItem");

            this.ShopPanel.BuyItem(index);
            this.ShopScene.CalibrateGold();
            this.ItemStore.Refresh();

            KJPopUp.Close();
        }
        else
        {
            StandardPopup.Deploy("ERROR", "You don't have enough cash to buy that item.", "CLOSE", KJPopUp.Close);
        }
    }

    public void DragEnd()
    {
        // After a drag ends, the whole shop panel is refreshed, not just this slot.
        this.ShopPanel.Refresh();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Locked input drops the click. Left click has no action here, while right-click buys at
        // once without a popup, still subject to the gold check.
        if (buttonCore.isLocked || KJInput.IsLocked)
            return;

        if (eventData.button == PointerEventData.InputButton.Left)
        {
        }
        else if (eventData.button == PointerEventData.InputButton.Middle)
        {
            Debug.Log("Middle click");
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            BuyItem();
        }
    }
}

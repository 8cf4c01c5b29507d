/*
 * Displays one purchasable shop item and starts its purchase. Set fills the text, colors, icon and
 * an optional in-game currency price from the item and its skin, and records the item ID, purchase
 * type and sort order. The buttons and price text are enabled only while the item can still be
 * bought; this is rechecked after Set, after Buy and whenever a purchase of this item completes.
 * ItemShop reads SortID to order the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemButton : MonoBehaviour
{
    [SerializeField]
    private Image _background;
    [SerializeField]
    private Transform _gamePriceParent;
    [SerializeField]
    private Price _gamePricePrefab;
    [SerializeField]
    private Image _itemIcon;
    [SerializeField]
    private Image _itemIconBackground;
    [SerializeField]
    private Text _nameText;
    [SerializeField]
    private Text _priceText;

    private bool _isConsumable;
    private string _purchasableId;

    public int SortID { get; private set; }
    
    private void Awake()
    {
        // A button that is never given a skin sorts after every skin whose order is below 9999.
        SortID = 9999;
    }

    private void Start()
    {
        Unibiller.onPurchaseCompleteEvent += UnibillerOnOnPurchaseCompleteEvent;
    }
    
    private void OnDestroy()
    {
        Unibiller.onPurchaseCompleteEvent -= UnibillerOnOnPurchaseCompleteEvent;
    }
    
    public void Set(PurchasableItem item, ShopItemSkin skin)
    {
        var titleText = item.localizedTitle.ToUpper();
        // Drops a parenthesized suffix, so "GEM PACK (MY GAME)" becomes "GEM PACK". A title
        // starting with "(" (index 0), or one without any, is kept whole.
        var parenTextIndex = titleText.IndexOf("(", System.StringComparison.Ordinal);
        if (parenTextIndex > 0)
        {
            titleText = titleText.Substring(0, parenTextIndex).TrimEnd();
        }

        _nameText.text = titleText;
        _nameText.color = skin.TitleColor;
        _nameText.fontSize = skin.TitleSize;

        _background.color = skin.BackgroundColor;
        _itemIcon.color = skin.IconColor;
        _itemIconBackground.color = skin.IconBackgroundColor;
        _itemIcon.sprite = skin.Icon;
        // Resizes the icon to its sprite's pixel size.
        _itemIcon.SetNativeSize();
        _priceText.text = item.localizedPriceString;
        _purchasableId = item.Id;
        _isConsumable = item.PurchaseType == PurchaseType.Consumable;

        if (skin.Currency != ShopItemSkin.CurrencyDisplay.None)
        {
            // The price widget goes first among _gamePriceParent's children.
            var price = (Price) Instantiate(_gamePricePrefab, Vector3.zero, Quaternion.identity);
            price.transform.SetParent(_gamePriceParent, false);
            price.transform.SetAsFirstSibling();
            if (skin.Currency == ShopItemSkin.CurrencyDisplay.Both)
            {
                // For Both, the coin and gem amounts are read from the currency mappings keyed by
                // the item ID. They are shown together in smaller text with a negative left
                // padding.
                var coinMappings = Unibiller.InventoryDatabase.getCurrency("coins").mappings;
                var gemsMappings = Unibiller.InventoryDatabase.getCurrency("gems").mappings;
                price.SetBoth((int) coinMappings[item.Id], (int) gemsMappings[item.Id]);
                price.SetTextSizes(50);
                price.GetComponent<LayoutElement>().minHeight = 50;
                price.GetComponent<HorizontalLayoutGroup>().padding = new RectOffset(-40, 0, 0, 0);
            }
            else
            {
                var currency = Unibiller.InventoryDatabase.getCurrency(skin.Currency == ShopItemSkin.CurrencyDisplay.Coins ? "coins" : "gems");
                var mappings = currency.mappings;
                // An item missing from the mapping keeps the prefab's default price display.
                if (mappings.ContainsKey(item.Id))
                {
                    if (skin.Currency == ShopItemSkin.CurrencyDisplay.Coins)
                    {
                        price.Set((int)mappings[item.Id], 0);
                    }
                    else
                    {
                        price.Set(0, (int)mappings[item.Id]);
                    }
                }
                price.SetTextSizes(66);
            }

        }
        SortID = skin.SortOrder;

        UpdateState();
    }

    public void Buy()
    {
        var button = GetComponent<Button>();
        button.interactable = false;
        Unibiller.initiatePurchase(_purchasableId, string.Empty);
        UpdateState();
    }

    private void UpdateState()
    {
        // True while the item can still be bought: consumables always, other items until their
        // purchase count is nonzero. For example, an owned non-consumable gives false, which
        // disables all child buttons and hides the price.
        var buyButtonsDisabled = _isConsumable || Unibiller.GetPurchaseCount(_purchasableId) == 0;
        // Includes any Button on this object itself.
        var buttons = GetComponentsInChildren<Button>();
        foreach (var button in buttons)
        {
            button.interactable = buyButtonsDisabled;
        }

        _priceText.gameObject.SetActive(buyButtonsDisabled);
    }

    private void UnibillerOnOnPurchaseCompleteEvent(PurchaseEvent purchaseEvent)
    {
        // Purchases of other items are ignored.
        if (purchaseEvent.PurchasedItem.Id == _purchasableId)
        {
            UpdateState();
        }
    }
}

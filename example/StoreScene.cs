// The StoreScene, built in code: the billing items as shop buttons with their skins and prices, the
// wallet, restore and reset, the audio buttons, and the in-app purchase warning shown once.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class StoreScene
{
    public static void Build()
    {
        var container = Common.Container();
        var canvas = B.Ui("StoreCanvas", null);
        canvas.Add<Canvas>();
        var ui = canvas.transform;
        Common.Label("StoreTitle", ui, "[store]");
        Common.Wallet(ui);

        var list = B.Ui("ItemList", ui);
        var shop = list.Add<ItemShop>("_gameControllerContainer", container, "_buttonSkins", Assets.ShopItemSkins, "_itemButtonPrefab", ItemButton(), "_wallet", Assets.Wallet);
        Common.Label("BackText", Common.Button("BackButton", ui, container.OpenPreviousScene).transform, "[back]");
        Common.Label("RestoreText", Common.Button("RestoreButton", ui, shop.RestorePurchases).transform, "[restore]");
        Common.Label("ResetStoreText", Common.Button("ResetStoreButton", ui, shop.ResetStore).transform, "[resetstore]");
        AudioButton("MusicButton", ui, 0);
        AudioButton("SfxButton", ui, 1);

        var warning = B.Ui("IAPWarning", null);
        Common.Label("IAPWarningText", warning.transform, "[iapwarning]");
        Common.Label("IAPWarningOkText", B.Button("IAPWarningOkButton", warning.transform).transform, "[ok]");
        B.On<bool>(warning.GetComponentInChildren<Button>().onClick, warning.SetActive, false);
        canvas.Add<IAPWarning>("_IAPWarningPrefab", Host.Prefab(warning), "_parent", ui);
    }

    /// <summary>The shop item prefab: a button with its background, icon, name, real-money price and game price prefab.</summary>
    private static Transform ItemButton()
    {
        var item = B.Ui("ShopItem", null);
        var button = item.Add<Button>();
        var iconBackground = B.Ui("IconBackground", item.transform).Add<Image>();
        var prices = B.Ui("Prices", item.transform);
        var shopItem = item.Add<ShopItemButton>("_background", item.Add<Image>(), "_gamePriceParent", prices.transform, "_gamePricePrefab", Price(),
            "_itemIcon", B.Ui("Icon", iconBackground.transform).Add<Image>(), "_itemIconBackground", iconBackground,
            "_nameText", B.Text("NameText", item.transform), "_priceText", B.Text("PriceText", item.transform));
        B.On(button.onClick, (UnityAction)shopItem.Buy);
        item.Add<ButtonSfx>("_sfx", Assets.ClickSfx);
        return Host.Prefab(item).transform;
    }

    /// <summary>The game price prefab: coin and gem panels with their amounts.</summary>
    private static Price Price()
    {
        var price = B.Ui("Price", null);
        price.Add<LayoutElement>();
        price.Add<HorizontalLayoutGroup>();
        var coins = B.Ui("CoinPanel", price.transform);
        var gems = B.Ui("GemsPanel", price.transform);
        return Host.Prefab(price).Add<Price>("_coinPanel", coins, "_gemsPanel", gems,
            "_coinText", Common.Label("CoinAmount", coins.transform, "[pricecoins]"), "_gemsText", Common.Label("GemsAmount", gems.transform, "[pricegems]"),
            "_coinIcon", B.Ui("CoinIcon", coins.transform).Add<Image>(), "_gemsIcon", B.Ui("GemsIcon", gems.transform).Add<Image>());
    }

    /// <summary>A music (0) or sound (1) button that flips GameController's flag and shows it with its sprite.</summary>
    private static void AudioButton(string name, Transform parent, int type)
    {
        var button = Common.Button(name, parent);
        var toggle = button.gameObject.Add<AudioToggleButton>("_audioToggleType", type, "_image", button.gameObject.Add<Image>(),
            "_onImage", Sprite.Create(null, new Rect(0f, 0f, 96f, 96f), new Vector2(0.5f, 0.5f)), "_offImage", Sprite.Create(null, new Rect(0f, 0f, 96f, 80f), new Vector2(0.5f, 0.5f)));
        B.On(button.onClick, type == 0 ? (UnityAction)toggle.ToggleMusic : toggle.ToggleSfx);
    }
}

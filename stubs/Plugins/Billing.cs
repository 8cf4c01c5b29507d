// Stands in for the in-app billing plug-in (Unibiller): items and currencies from Resources/BillingInventory; answers unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Unibill;
using UnityEngine;

public enum PurchaseType
{
    Consumable,
    NonConsumable
}

public enum UnibillState
{
    SUCCESS
}

public class PurchasableItem
{
    public string Id;
    public string name;
    public string localizedTitle;
    public string localizedPriceString;
    public PurchaseType PurchaseType;
}

public class PurchaseEvent
{
    public PurchasableItem PurchasedItem;
}

namespace Unibill
{
    public class BillingCurrency
    {
        // Item id to the amount of this currency one purchase of it credits.
        public readonly Dictionary<string, decimal> mappings = new Dictionary<string, decimal>();
    }

    public class InventoryDatabase
    {
        internal readonly PurchasableItem[] items;
        internal readonly Dictionary<string, BillingCurrency> currencies = new Dictionary<string, BillingCurrency>();

        internal InventoryDatabase(string text)
        {
            var rows = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split('|')).ToArray();
            var fields = rows[0];
            for (int i = 4; i < fields.Length; i++)
            {
                currencies[fields[i]] = new BillingCurrency();
            }
            items = rows.Skip(1).Select(r => new PurchasableItem { Id = r[0], PurchaseType = (PurchaseType)Enum.Parse(typeof(PurchaseType), r[1]), name = r[2], localizedTitle = r[2], localizedPriceString = r[3] }).ToArray();
            foreach (var r in rows.Skip(1))
            {
                for (int i = 4; i < fields.Length; i++)
                {
                    var amount = decimal.Parse(r[i], CultureInfo.InvariantCulture);
                    if (amount != 0)
                    {
                        currencies[fields[i]].mappings[r[0]] = amount;
                    }
                }
            }
        }

        public BillingCurrency getCurrency(string currencyId)
        {
            return currencies[currencyId];
        }
    }
}

// The store that can complete a purchase. Only test code implements one and hands it to Unibiller.TestStore.
public interface IBillingStore
{
    bool Purchase(PurchasableItem item);
}

public static class Unibiller
{
    private const string BalanceKey = "billing.balance.";
    private const string CountKey = "billing.count.";

    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseDeferred;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem, int> onDownloadProgressedEvent;
    public static event Action<PurchasableItem, string> onDownloadFailedEvent;
    public static event Action<PurchasableItem, string> onDownloadCompletedEventString;

    // A new start of the player forgets the old scene's subscribers.
    static Unibiller()
    {
        Host.Resetting += () => onBillerReady = null;
        Host.Resetting += () => onTransactionsRestored = null;
        Host.Resetting += () => onPurchaseCancelled = onPurchaseFailed = onPurchaseDeferred = null;
        Host.Resetting += () => onPurchaseCompleteEvent = null;
        Host.Resetting += () => { onDownloadProgressedEvent = null; onDownloadFailedEvent = null; onDownloadCompletedEventString = null; };
    }

    // Null in the game, so every purchase fails.
    public static IBillingStore TestStore;

    public static InventoryDatabase InventoryDatabase { get; private set; }

    public static PurchasableItem[] AllPurchasableItems
    {
        get { return InventoryDatabase.items; }
    }

    public static void Initialise()
    {
        InventoryDatabase = new InventoryDatabase(Resources.Load<TextAsset>("BillingInventory").text);
        // Always reports SUCCESS on the next frame. Unibill can also report error states, which
        // this UnibillState does not define.
        PluginRunner.Later(() => onBillerReady?.Invoke(UnibillState.SUCCESS));
    }

    public static decimal GetCurrencyBalance(string currencyId)
    {
        return PlayerPrefs.GetInt(BalanceKey + currencyId);
    }

    public static void CreditBalance(string currencyId, decimal amount)
    {
        PlayerPrefs.SetInt(BalanceKey + currencyId, (int)(GetCurrencyBalance(currencyId) + amount));
    }

    public static bool DebitBalance(string currencyId, decimal amount)
    {
        if (GetCurrencyBalance(currencyId) < amount)
        {
            return false;
        }
        CreditBalance(currencyId, -amount);
        return true;
    }

    public static int GetPurchaseCount(string itemId)
    {
        return PlayerPrefs.GetInt(CountKey + itemId);
    }

    public static void initiatePurchase(string itemId, string developerPayload)
    {
        var item = Array.Find(AllPurchasableItems, i => i.Id == itemId);
        PluginRunner.Later(() =>
        {
            // Without a TestStore, every purchase fails here, whereas Unibill hands the purchase
            // to the platform's app store.
            if (item == null || TestStore == null || !TestStore.Purchase(item))
            {
                onPurchaseFailed?.Invoke(item);
                return;
            }
            PlayerPrefs.SetInt(CountKey + itemId, GetPurchaseCount(itemId) + 1);
            foreach (var currency in InventoryDatabase.currencies)
            {
                decimal amount;
                if (currency.Value.mappings.TryGetValue(itemId, out amount))
                {
                    CreditBalance(currency.Key, amount);
                }
            }
            onPurchaseCompleteEvent?.Invoke(new PurchaseEvent { PurchasedItem = item });
        });
    }

    public static void restoreTransactions()
    {
        // Reports a successful restore without restoring anything, where Unibill asks the store
        // for the player's past purchases.
        PluginRunner.Later(() => onTransactionsRestored?.Invoke(true));
    }

    public static void clearTransactions()
    {
        foreach (var item in AllPurchasableItems)
        {
            PlayerPrefs.SetInt(CountKey + item.Id, 0);
        }
    }
}

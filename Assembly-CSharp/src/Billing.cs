/*
 * Billing wraps the Soomla store and turns its callbacks into EventManager events. Initialize
 * starts the store once and subscribes the handlers. Purchase callbacks grant the no-ads item,
 * remove the banner and send COIN_BOUGHT, PURCHASE_START and PURCHASE_FINISH. Bootstrap calls
 * Initialize before it calls ShouldShowAds.
 */
using System.Collections.Generic;
using Soomla.Store;

public class Billing
{
    /// <summary>
    /// Guards the subscriptions, since subscribing twice would run every handler twice for each
    /// store event.
    /// </summary>
    private static bool _initialized = false;

    public static void Initialize()
    {
        if (!_initialized)
        {
            Soomla.Store.SoomlaStore.Initialize(new SoomlaAssets());
            StoreEvents.OnMarketPurchase += OnMarketPurchased;
            StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
            StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
            StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
            // Sends COIN_BOUGHT on any currency balance change, not only after purchases, so a
            // pack purchase can send it here and again from OnMarketPurchased.
            StoreEvents.OnCurrencyBalanceChanged += delegate (VirtualCurrency arg1, int arg2, int arg3)
            {
                CoinRewardedEventParams parameters = new CoinRewardedEventParams();
                parameters.newCoin = arg2;
                parameters.rewardedCoin = arg3;
                EventManager.TriggerEvent("COIN_BOUGHT", parameters);
            };
            // Set only after every subscription is in place.
            _initialized = true;
        }
    }

    static void OnMarketPurchased(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
    {
        // Every completed purchase gives the no-ads item and removes the banner, not only the
        // remove-ads purchase.
        StoreInfo.GetItemByItemId("noads").Give(1);
        Screw.Heyzap.DestroyBanner();
        if (item is VirtualCurrencyPack)
        {
            VirtualCurrencyPack pack = (VirtualCurrencyPack)item;
            int rewardCoinValue = pack.CurrencyAmount;
            // The total is read from Settings and not from the pack, so the amount has to be
            // credited already when this event fires.
            int coinTotal = Settings.GetCoin();
            CoinRewardedEventParams parameters = new CoinRewardedEventParams();
            parameters.newCoin = coinTotal;
            parameters.rewardedCoin = rewardCoinValue;
            EventManager.TriggerEvent("COIN_BOUGHT", parameters);
        }
        // PURCHASE_FINISH is also sent on cancel and on store error, so listeners can close any
        // pending UI whatever the outcome.
        EventManager.TriggerEvent("PURCHASE_FINISH", new PurchaseEventParams(item.ItemId));
    }

    /// <summary>
    /// PURCHASE_START is paired with the PURCHASE_FINISH sent on success, cancel or error.
    /// </summary>
    static void OnMarketPurchaseStarted(PurchasableVirtualItem item)
    {
        EventManager.TriggerEvent("PURCHASE_START", new PurchaseEventParams(item.ItemId));
    }

    static void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
    {
        EventManager.TriggerEvent("PURCHASE_FINISH", new PurchaseEventParams(item.ItemId));
    }

    static void OnUnexpectedStoreError(int error)
    {
        EventManager.TriggerEvent("PURCHASE_FINISH", new PurchaseEventParams("item.ItemId"));
    }


    public static bool ShouldShowAds()
    {
        // Any positive balance turns ads off. Every completed purchase gives this item, so buying
        // a coin pack also stops ads.
        if (StoreInfo.GetItemByItemId("noads").GetBalance() > 0)
        {
            return false;
        }
        return true;
    }

    public static void BuyPackage1()
    {
        // Each Buy method only starts the purchase, and the outcome arrives through the handlers
        // subscribed in Initialize.
        StoreInventory.BuyItem("packagecoin_1");
    }

    public static void BuyPackage2()
    {
        StoreInventory.BuyItem("packagecoin_2");
    }

    public static void BuyPackage3()
    {
        StoreInventory.BuyItem("packagecoin_3");
    }

    public static void BuyRemoveAds()
    {
        StoreInventory.BuyItem("noads");
    }
}
public class CoinRewardedEventParams : EventManager.EventParams
{
    /// <summary>
    /// newCoin holds the balance after the change and rewardedCoin the amount added, for example
    /// 120 and 20 for a 20-coin reward on a balance of 100.
    /// </summary>
    public int newCoin;
    public int rewardedCoin;
}

public class PurchaseEventParams : EventManager.EventParams
{
    public string itemID;

    public PurchaseEventParams(string id)
    {
        itemID = id;
    }
}

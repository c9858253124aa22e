// Stand-in (billing) for the store SDK's entry points: set-up, item lookup, buying and events.
// It answers unpaid (a market purchase is Started then Cancelled) unless a test sets PaidForTests.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public static class SoomlaStore
    {
        /// <summary>For tests only: when true, market purchases are paid instead of cancelled.</summary>
        public static bool PaidForTests;

        public static void Initialize(IStoreAssets assets)
        {
            List<VirtualItem> items = new List<VirtualItem>(assets.GetCurrencies());
            items.AddRange(assets.GetCurrencyPacks());
            items.AddRange(assets.GetGoods());
            StoreInfo.Items.Clear();
            foreach (VirtualItem item in items) StoreInfo.Items[item.ItemId] = item;
            Debug.Log("store: Initialize, version " + assets.GetVersion() + ", " + items.Count + " items");
        }
    }

    public static class StoreInfo
    {
        internal static readonly Dictionary<string, VirtualItem> Items = new Dictionary<string, VirtualItem>();

        /// <summary>Throws KeyNotFoundException for an id that was not registered.</summary>
        public static VirtualItem GetItemByItemId(string itemId)
        {
            VirtualItem item;
            if (!Items.TryGetValue(itemId, out item)) throw new KeyNotFoundException("Virtual item not found: " + itemId);
            return item;
        }
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
            item.PurchaseType.Buy(item);
        }

        public static void GiveItem(string itemId, int amount) { StoreInfo.GetItemByItemId(itemId).Give(amount); }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted, OnMarketPurchaseCancelled;
        public static Action<int> OnUnexpectedStoreError;
        /// <summary>(currency, new balance, amount added), raised on every change of a currency balance.</summary>
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
    }
}

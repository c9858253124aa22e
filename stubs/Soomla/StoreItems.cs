// Stand-in (billing) for the store SDK's items: currencies, packs, goods and how they are bought.
// Balances are kept in UnityEngine.PlayerPrefs, so they last.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Soomla.Store
{
    public abstract class VirtualItem
    {
        public string ItemId;

        protected VirtualItem(string name, string description, string itemId) { ItemId = itemId; }

        protected virtual int MaxBalance { get { return int.MaxValue; } }

        public int GetBalance() { return PlayerPrefs.GetInt("store.balance." + ItemId, 0); }

        /// <summary>The notify flag is accepted as callers pass it; a currency change is always raised.</summary>
        public virtual void Give(int amount, bool notify = true) { Change(amount); }

        public void Take(int amount, bool notify = true) { Change(-amount); }

        void Change(int amount)
        {
            int old = GetBalance(), balance = (int)Math.Clamp((long)old + amount, 0, MaxBalance);
            PlayerPrefs.SetInt("store.balance." + ItemId, balance);
            PlayerPrefs.Save();
            Debug.Log("store: " + (amount < 0 ? "Take " + ItemId + " " + -amount : "Give " + ItemId + " " + amount) + " -> balance " + balance);
            if (balance != old) Changed(balance, balance - old);
        }

        protected virtual void Changed(int balance, int added) { }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }

        protected override void Changed(int balance, int added) { StoreEvents.OnCurrencyBalanceChanged?.Invoke(this, balance, added); }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
    }

    /// <summary>Giving a pack credits its currency with CurrencyAmount for each pack.</summary>
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }

        public override void Give(int amount, bool notify = true) { StoreInfo.GetItemByItemId(CurrencyItemId).Give(amount * CurrencyAmount, notify); }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    /// <summary>Owned once and for good: the balance never goes above 1.</summary>
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }

        protected override int MaxBalance { get { return 1; } }
    }

    public class VirtualCategory
    {
        public string Name;
        public List<string> GoodItemIds;

        public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
    }

    public abstract class PurchaseType
    {
        internal abstract void Buy(PurchasableVirtualItem item);
    }

    /// <summary>Bought with real money: Started, then Cancelled unless SoomlaStore.PaidForTests.</summary>
    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;

        public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }

        internal override void Buy(PurchasableVirtualItem item)
        {
            // No store is contacted here. The purchase completes or is cancelled at once,
            // depending on PaidForTests.
            bool paid = SoomlaStore.PaidForTests;
            Debug.Log("store: BuyItem " + item.ItemId + " (market " + ProductId + ", " + Price.ToString(CultureInfo.InvariantCulture) + ") -> " + (paid ? "paid" : "cancelled, unpaid"));
            StoreEvents.OnMarketPurchaseStarted?.Invoke(item);
            if (!paid)
            {
                StoreEvents.OnMarketPurchaseCancelled?.Invoke(item);
                return;
            }
            item.Give(1);
            StoreEvents.OnMarketPurchase?.Invoke(item, "", new Dictionary<string, string>());
        }
    }

    /// <summary>Bought with Amount of another item (a currency); throws when the balance is short.</summary>
    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount) { TargetItemId = targetItemId; Amount = amount; }

        internal override void Buy(PurchasableVirtualItem item)
        {
            VirtualItem target = StoreInfo.GetItemByItemId(TargetItemId);
            int balance = target.GetBalance();
            Debug.Log("store: BuyItem " + item.ItemId + " for " + Amount + " " + TargetItemId + (balance < Amount ? " -> insufficient funds" : ""));
            // This stub throws InvalidOperationException, whereas Soomla throws its own
            // InsufficientFundsException.
            if (balance < Amount) throw new InvalidOperationException("Insufficient funds to buy " + item.ItemId + ": " + balance + " of " + Amount + " " + TargetItemId);
            target.Take(Amount);
            item.Give(1);
        }
    }
}

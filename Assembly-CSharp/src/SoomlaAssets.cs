using System.Collections.Generic;

using Soomla.Store;

/// <summary>
/// Store metadata handed to Soomla. Item ids are the keys for balances and purchases, so renaming
/// one orphans balances already stored under the old id.
/// </summary>
public class SoomlaAssets : IStoreAssets
{

	public const string CURRENCY_COINS_ITEM_ID = "currency_coins";

	public const string PACKAGECOIN_1_ITEM_ID = "packagecoin_1";
	/// <summary>
	/// Product ids must match the entries in the app store console or market purchases cannot
	/// resolve.
	/// </summary>
	public const string PACKAGECOIN_1_PRODUCT_ID = "com.my.game.packs.bag_of_coins";

	public const string PACKAGECOIN_2_ITEM_ID = "packagecoin_2";
	public const string PACKAGECOIN_2_PRODUCT_ID = "amazingbrick2.packagecoin2";

	public const string PACKAGECOIN_3_ITEM_ID = "packagecoin_3";
	public const string PACKAGECOIN_3_PRODUCT_ID = "amazingbrick2.packagecoin3";

	public const string NOADS_ITEM_ID = "noads";
	public const string NOADS_PRODUCT_ID = "amazingbrick2.removeads";

	public const string CHARACTER_1_ITEM_ID = "CHARACTER_1";
	public const string CHARACTER_2_ITEM_ID = "CHARACTER_2";
	public const string CHARACTER_3_ITEM_ID = "CHARACTER_3";
	public const string CHARACTER_4_ITEM_ID = "CHARACTER_4";
	public const string CHARACTER_5_ITEM_ID = "CHARACTER_5";

	// Virtual currencies
	public static VirtualCurrency CURRENCY_COINS = new VirtualCurrency(
		"Coins",                          // name
		string.Empty,                          // description
		CURRENCY_COINS_ITEM_ID                // item id
	);

	// Virtual currency packs
	public static VirtualCurrencyPack PACKAGECOIN_1 = new VirtualCurrencyPack(
		"25 Coins",         // name
		"25 Coins",    // description
		PACKAGECOIN_1_ITEM_ID,            // item id
		250,                                  // number of currencies in the pack
		CURRENCY_COINS_ITEM_ID,               // the currency associated with this pack
		new PurchaseWithMarket(PACKAGECOIN_1_PRODUCT_ID, 1.99)
	);

	/// <summary>
	/// Coins per unit of price across the packs: 250 / 1.99 ≈ 126, 750 / 4.99 ≈ 150, 2350 / 9.99 ≈
	/// 235, so larger packs give more per unit.
	/// </summary>
	public static VirtualCurrencyPack PACKAGECOIN_2 = new VirtualCurrencyPack(
		"75 Coins",         // name
		"75 Coins",    // description
		PACKAGECOIN_2_ITEM_ID,            // item id
		750,                                  // number of currencies in the pack
		CURRENCY_COINS_ITEM_ID,               // the currency associated with this pack
		new PurchaseWithMarket(PACKAGECOIN_2_PRODUCT_ID, 4.99)
	);

	public static VirtualCurrencyPack PACKAGECOIN_3 = new VirtualCurrencyPack(
		"235 Coins",         // name
		"235 Coins",    // description
		PACKAGECOIN_3_ITEM_ID,            // item id
		2350,                                  // number of currencies in the pack
		CURRENCY_COINS_ITEM_ID,               // the currency associated with this pack
		new PurchaseWithMarket(PACKAGECOIN_3_PRODUCT_ID, 9.99)
	);


	/// <summary>
	/// LifetimeVG is bought once and stays owned, so a check for ad removal only needs a balance
	/// above zero.
	/// </summary>
	public static VirtualGood NOADS = new LifetimeVG(
		"No Ads",                        // name
		"No Ads",   // description
		NOADS_ITEM_ID,                              // item id

		new PurchaseWithMarket(NOADS_PRODUCT_ID, 1.99)    // the way this virtual good is purchased
	);

	/// <summary>
	/// Each character is bought with 99 coins from the in-game currency, not with real money.
	/// </summary>
	public static VirtualGood CHARACTER_1 = new LifetimeVG(
		"CHARACTER_1",                        // name
		"CHARACTER_1",   // description
		CHARACTER_1_ITEM_ID,                              // item id

		new PurchaseWithVirtualItem(CURRENCY_COINS_ITEM_ID, 99)    // the way this virtual good is purchased
	);

	public static VirtualGood CHARACTER_2 = new LifetimeVG(
		"CHARACTER_2",                        // name
		"CHARACTER_2",   // description
		CHARACTER_2_ITEM_ID,                              // item id

		new PurchaseWithVirtualItem(CURRENCY_COINS_ITEM_ID, 99)    // the way this virtual good is purchased
	);

	public static VirtualGood CHARACTER_3 = new LifetimeVG(
		"CHARACTER_3",                        // name
		"CHARACTER_3",   // description
		CHARACTER_3_ITEM_ID,                              // item id

		new PurchaseWithVirtualItem(CURRENCY_COINS_ITEM_ID, 99)    // the way this virtual good is purchased
	);

	public static VirtualGood CHARACTER_4 = new LifetimeVG(
		"CHARACTER_4",                        // name
		"CHARACTER_4",   // description
		CHARACTER_4_ITEM_ID,                              // item id

		new PurchaseWithVirtualItem(CURRENCY_COINS_ITEM_ID, 99)    // the way this virtual good is purchased
	);

	public static VirtualGood CHARACTER_5 = new LifetimeVG(
		"CHARACTER_5",                        // name
		"CHARACTER_5",   // description
		CHARACTER_5_ITEM_ID,                              // item id

		new PurchaseWithVirtualItem(CURRENCY_COINS_ITEM_ID, 99)    // the way this virtual good is purchased
	);

	// Virtual categories
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		"General", new List<string>(new string[]{ 
			NOADS_ITEM_ID, 
			CHARACTER_1_ITEM_ID, 
			CHARACTER_2_ITEM_ID, 
			CHARACTER_3_ITEM_ID, 
			CHARACTER_4_ITEM_ID, 
			CHARACTER_5_ITEM_ID,
		})
	);

	/// <summary>
	/// see parent.
	/// </summary>
	public int GetVersion()
	{
		// Soomla compares this number with the stored one to decide whether to reload the
		// metadata. Raise it whenever any asset here changes.
		return 0;
	}

	/** IStoreAssets **/
	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCurrency[] GetCurrencies()
	{
		// Each call builds a new array, but the entries are the same static instances.
		return new VirtualCurrency[]{ CURRENCY_COINS };
	}

	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualGood[] GetGoods()
	{
		// Every good listed here also appears in GENERAL_CATEGORY. Keep the two lists in step when
		// adding a good.
		return new VirtualGood[]{ NOADS, 
			CHARACTER_1, CHARACTER_2, CHARACTER_3,  CHARACTER_4,  CHARACTER_5
		
		};
	}

	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		return new VirtualCurrencyPack[]{ PACKAGECOIN_1, PACKAGECOIN_2, PACKAGECOIN_3 };
	}

	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCategory[] GetCategories()
	{
		return new VirtualCategory[]{
			GENERAL_CATEGORY
		};
	}

}

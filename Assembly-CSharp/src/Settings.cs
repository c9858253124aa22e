/*
 * Static store of player state over PlayerPrefs: scores, ad and play counters, gift timing, sound
 * flags, tutorial count and the chosen character. Coin balance and character ownership go through
 * Soomla StoreInfo and StoreInventory item balances instead. Typed getters and setters wrap
 * PlayerPrefs, with longs kept as decimal strings and bools as 0 or 1 ints. Only AddCoin,
 * ClearPendingGift and SetActiveCharacter call Save; other writes wait for a later Save.
 * SetActiveCharacter and RestoreRandomCharacter share the "__R__" flag so a temporary character
 * choice can be reverted to the random one.
 */
using System;
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

public class Settings
{
	const string KEY_INTERSTITIAL_AD_COUNT = "INTERSTITIAL_AD_COUNT";
	const string KEY_INCENTIVIZED_AD_COUNT = "INCENTIVIZED_AD_COUNT";
	const string KEY_BEST_SCORE = "BEST_SCORE";
	const string KEY_CURRENT_VIDEO_REWARD = "CURRENT_VIDEO_REWARD";
	const string KEY_PENDING_GIFT = "PENDING_GIFT";
	const string KEY_LAST_GIFT_TIME = "LAST_GIFT_TIME";
	const string KEY_PENDING_GIFT_TYPE = "PENDING_GIFT_TYPE";
	const string KEY_PLAY_COUNT = "PLAY_COUNT";
	private const string KEY_ACTIVE_CHARACTER = "ACTIVE_CHARACTER";
	const string KEY_TUTORIAL_COUNT = "TUTORIAL_COUNT";
    const string KEY_ACTIVE_CHARACTER_INDEX = "ACTIVE_CHARACTER_INDEX";
    const string KEY_SFX_BACKGROUND_ENABLED = "SFX_BACKGROUND_ENABLED";
    const string KEY_SFX_EFFECT_ENABLED = "SFX_EFFECT_ENABLED";
    public const string CHARACTER_DEFAULT = "CHARACTER_0";
    public const string CHARACTER_RANDOM = "CHARACTER_1";
    public const string KetcherCharacterID = "CHARACTER_2";
	/// <summary>
	/// Coin price UnlockCharacter charges for a character that is not yet owned.
	/// </summary>
	public const int CharacterUnlockCost = 100;
    /// <summary>
    /// ShouldShowTutorial stays true until the tutorial counter reaches this value.
    /// </summary>
    public const int TutorShowMax = 3;

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
    }

    /// <summary>
    /// PlayerPrefs has no long type, so the value goes through a string; a stored string that isn't
    /// a decimal integer makes long.Parse throw.
    /// </summary>
    public static long GetLong(string key, long defaultValue = 0)
    {
        string sval = GetString(key, defaultValue.ToString());
        return long.Parse(sval);
    }

    public static void SetLong(string key, long val)
    {
        SetString(key, val.ToString());
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float val)
    {
        PlayerPrefs.SetFloat(key, val);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        // Missing keys return the given default, so GetBool(key, true) yields true before anything
        // is stored; any stored int above zero reads as true.
        if (!HasKey(key)) return defaultValue;
        return GetInt(key, 0) > 0;
    }

    public static void SetBool(string key, bool val)
    {
        SetInt(key, val ? 1 : 0);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
    public static void SetSound(int value)
    {
        PlayerPrefs.SetInt("sound", value);
    }
    public static int GetSound()
    {
        // Reads 1 when the key has never been set.
        return PlayerPrefs.GetInt("sound", 1);
    }
    public static void SetTimePlay(int value)
    {
        PlayerPrefs.SetInt("timeplay", value);
    }
    /// <summary>
    /// The first read writes the default 3 so the key exists from then on; GetTimeAds does the same
    /// with 0.
    /// </summary>
    public static int GetTimePlay()
    {
        if (!HasKey("timeplay"))
        {
            SetTimePlay(3);
            return 3;
        }
        else
        {
            return PlayerPrefs.GetInt("timeplay");
        }
    }
    public static void SetTimeAds(int value)
    {
        PlayerPrefs.SetInt("timeads", value);
    }
    public static int GetTimeAds()
    {
        if (!HasKey("timeads"))
        {
            SetTimeAds(0);
            return 0;
        }
        else
        {
            return PlayerPrefs.GetInt("timeads");
        }
    }
    public static bool GetSfxEffectEnabled()
    {
        return GetBool(KEY_SFX_EFFECT_ENABLED, false);
    }

    public static void SetSfxEffectEnabled(bool value)
    {
        SetBool(KEY_SFX_EFFECT_ENABLED, value);
    }

    public static bool GetSfxBackgroundEnabled()
    {
        return GetBool(KEY_SFX_BACKGROUND_ENABLED, false);
    }

    public static void SetSfxBackgroundEnabled(bool value)
    {
        SetBool(KEY_SFX_BACKGROUND_ENABLED, value);
    }

	/// <summary>
	/// Stores best only when it is strictly above the saved best, and returns whether it did: with
	/// 10 saved, 12 stores 12 and returns true, while 10 returns false. No Save is called.
	/// </summary>
	public static bool UpdateBestScore (int best)
	{
		int currentBest = GetBestScore ();
		if (best > currentBest)
    {
        SetInt (KEY_BEST_SCORE, best);
        }
        return best > currentBest;
	}

	public static int GetBestScore ()
	{
		return GetInt (KEY_BEST_SCORE, 0);
	}
		
	/// <summary>
	/// Positive amounts are given and negative ones taken as their absolute value from the
	/// currency_coins item; zero changes nothing but still saves.
	/// </summary>
	public static void AddCoin (int coin)
	{
		if (coin > 0) {
			StoreInfo.GetItemByItemId ("currency_coins").Give (coin, false);
		}
		if (coin < 0) {
			StoreInfo.GetItemByItemId ("currency_coins").Take (-coin, false);
		}
		Save ();
	}

	public static int GetCoin ()
	{
		// The balance comes from the store item, not from PlayerPrefs.
		return StoreInfo.GetItemByItemId("currency_coins").GetBalance();
	}

	public static int GetInterstitialAdCounter()
	{
		return GetInt(KEY_INTERSTITIAL_AD_COUNT, 0);
	}

	public static void SetInterstitialAdCounter(int counter)
	{
		SetInt(KEY_INTERSTITIAL_AD_COUNT, counter);
	}

	public static int GetIncentivizedAdCounter()
	{
		return GetInt(KEY_INCENTIVIZED_AD_COUNT, 0);
	}

	public static void SetIncentivizedAdCounter(int counter)
	{
		SetInt(KEY_INCENTIVIZED_AD_COUNT, counter);
	}

    public static int CurrentVideoReward
    {
        get
        {
            // Reads the first reward until a reward has been stored.
            return GetInt (KEY_CURRENT_VIDEO_REWARD, Screw.Heyzap.RewardCoinValue);
        }
        set
        {
            SetInt (KEY_CURRENT_VIDEO_REWARD, value);
        }
    }


	public static int GetPlayCount()
	{
		return GetInt(KEY_PLAY_COUNT, 0);
	}
		
	/// <summary>
	/// Read-then-write increment; no Save is called.
	/// </summary>
	public static void IncreasePlayCount()
	{
		SetInt(KEY_PLAY_COUNT, GetPlayCount() + 1);
	}

	public static void SetInitialGiftTime()
	{
		// Runs only when no gift time has been stored, so later launches keep the saved time; the
		// time is kept as DateTime ticks through SetLong.
		if (!HasKey(KEY_LAST_GIFT_TIME)) {
			DateTime t1 = DateTime.Now;
			// Back-dates the first gift time by the gift interval less 180 seconds, so the first
			// daily gift comes due about three minutes after first launch.
			t1 -= TimeSpan.FromSeconds (GiftCounter.GiftTimeSeconds - 180);
			SetLastGiftTime(t1.Ticks);
		}
	}

	/// <summary>
	/// Returns the pending gift amount and passes its type out; both read 0 when nothing is pending
	/// or after ClearPendingGift.
	/// </summary>
	public static int GetPendingGift(out int giftType)
	{
		int gift = GetInt(KEY_PENDING_GIFT, 0);
		giftType = GetInt(KEY_PENDING_GIFT_TYPE, 0);
		return gift;
	}

	public static void SetPendingGift(int gift, int giftType)
	{
		SetInt(KEY_PENDING_GIFT, gift);
		SetInt(KEY_PENDING_GIFT_TYPE, giftType);
	}

	public static void ClearPendingGift()
	{
		SetPendingGift(0, 0);
		Save();
	}

	public static long GetLastGiftTime()
	{
		return GetLong(KEY_LAST_GIFT_TIME, 0);
	}

	public static void SetLastGiftTime(long time)
	{
		SetLong(KEY_LAST_GIFT_TIME, time);
	}

	public static int GetTutorialShownCount()
	{
		return GetInt(KEY_TUTORIAL_COUNT, 0);
	}
		
	public static void IncreaseTutorialShownCount()
	{
		SetInt(KEY_TUTORIAL_COUNT, GetTutorialShownCount() + 1);
	}

    public static bool ShouldShowTutorial()
    {
        return GetTutorialShownCount() < TutorShowMax;
    }
	public static string GetActiveCharacter()
	{
		return GetString(KEY_ACTIVE_CHARACTER, CHARACTER_DEFAULT);
	}

    /// <summary>
    /// When respectRandom is set and the current character is the random one, records that in
    /// "__R__" so RestoreRandomCharacter can switch back. The else covers only clearing that flag;
    /// the new id is stored and saved in both cases.
    /// </summary>
    public static void SetActiveCharacter(string id, bool respectRandom = false)
    {
        if (respectRandom && GetActiveCharacter().Equals(CHARACTER_RANDOM))
        {
            SetBool("__R__", true);
        }
        else
            SetBool("__R__", false);
                SetString(KEY_ACTIVE_CHARACTER, id);
    	Save();
    }

    /// <summary>
    /// Sets the random character again only if the flag is on; the nested call with respectRandom
    /// false already clears the flag and saves.
    /// </summary>
    public static void RestoreRandomCharacter()
    {
        if (GetBool("__R__", false))
        {
            Settings.SetActiveCharacter(CHARACTER_RANDOM, false);
            SetBool("__R__", false);
        } 
    }

	/// <summary>
	/// Read-only here; reads 0 when the key is unset.
	/// </summary>
	public static int ActiveCharacterIndex
	{
		get { return GetInt(KEY_ACTIVE_CHARACTER_INDEX, 0); }
	}

	public static void GiveCharacter(string id)
	{
		StoreInventory.GiveItem(id, 1);
	}

	/// <summary>
	/// Returns true when the item is already owned, without charging. Otherwise it needs at least
	/// CharacterUnlockCost coins: with 150 coins it gives one item, takes 100 and returns true;
	/// with 90 it logs and returns false. The cast throws if the id names an item that isn't a
	/// PurchasableVirtualItem.
	/// </summary>
	public static bool UnlockCharacter(string id)
	{
		int coin = GetCoin();
		PurchasableVirtualItem item = (PurchasableVirtualItem) StoreInfo.GetItemByItemId(id);
		if (item.GetBalance() == 0) {
			if (coin >= CharacterUnlockCost) {
				item.Give(1);
				AddCoin(-CharacterUnlockCost);
				return true;
			} else {
				Debug.Log("Not enough fund to buy " + id);
				return false;
			}
		} else {
			return true;
		}
	}

	/// <summary>
	/// The default and random characters count as unlocked without a store lookup; any other id
	/// needs a positive balance, and any exception from the lookup is logged and yields false.
	/// </summary>
	public static bool IsCharacterUnlocked(string ID)
	{
		try {
			return ID.Equals (CHARACTER_DEFAULT) || ID.Equals (CHARACTER_RANDOM) || StoreInfo.GetItemByItemId (ID).GetBalance () > 0;
		} 
		catch (Exception) {
			Debug.Log ("Item " + ID + " not found");
		}
		return false;
	}

    public static bool IsActivingCharacter(string id)
    {
        return GetActiveCharacter().Equals(id);
    }


    /// <summary>
    /// Writes pending PlayerPrefs changes to storage; most setters here leave this call to the
    /// caller.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}

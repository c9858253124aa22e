/*
 * Checks game rules on services started without any scene. It covers Settings values that survive
 * a relaunch, GiftCounter's daily and play-count gifts, and GameSound's stored switches. It also
 * covers interstitial and rewarded ad counting, banner visibility and Billing purchases. Boot
 * starts a fresh or relaunched host, then EventManager, Billing and the ads wrapper, and records
 * the listed events in events in the order they are raised. Count and Last read that record, and
 * Calls counts banner calls in Host.Log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Heyzap;
using Soomla.Store;
using UnityEngine;
using Xunit;
using GT = GiftCounter.GiftType;

public class RulesTests
{
    /// <summary>
    /// Reaches static and instance members of any visibility, which Listener needs for the ad
    /// types' private fields.
    /// </summary>
    const BindingFlags Any = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    readonly List<(string name, EventManager.EventParams p)> events = new List<(string, EventManager.EventParams)>();

    int Count(string e) => events.Count(x => x.name == e);
    /// <summary>
    /// Casts the parameters of the latest recorded event named e; the LINQ Last throws if none was
    /// recorded.
    /// </summary>
    T Last<T>(string e) => (T)(object)events.Last(x => x.name == e).p;
    /// <summary>
    /// Counts log lines that start with "ads: HZBannerAd." followed by the method name.
    /// </summary>
    static int Calls(string m) => Host.Log.Count(l => l.StartsWith("ads: HZBannerAd." + m));

    /// <summary>The services Bootstrap starts that these rules rest on; events are recorded.</summary>
    void Boot(bool fetchInterstitial = true, bool relaunch = false)
    {
        // A relaunch keeps what was saved before it, as the later assertions show; Empty starts
        // from nothing.
        if (relaunch) GameHost.Relaunch(); else GameHost.Empty();
        EventManager.Initialize();
        Billing.Initialize();
        Screw.Heyzap.Start(fetchInterstitial);
        foreach (string e in new[] { "COIN_BOUGHT", "ON_COIN_REWARDED", "INCENTIVIZED_FAILED", "PURCHASE_START", "PURCHASE_FINISH",
            "AD_AUDIO_START", "AD_AUDIO_FINISH", "INTERSTITIAL_AD_HIDE", "INTERSTITIAL_AD_DISMISS" })
            EventManager.StartListening(e, p => events.Add((e, p)));
    }

    /// <summary>The display listener the game registered with the ad SDK (the SDK's side calls it).</summary>
    static Action<string, string> Listener(Type ad)
    {
        // Reads the ad type's static "slot" field, then that slot's "listener" field, by
        // reflection.
        object slot = ad.GetField("slot", Any).GetValue(null);
        return (Action<string, string>)slot.GetType().GetField("listener", Any).GetValue(slot);
    }

    /// <summary>
    /// A tick count seconds before now; Ago(60) is one minute earlier.
    /// </summary>
    static long Ago(int seconds) => DateTime.Now.Ticks - seconds * TimeSpan.TicksPerSecond;

    [Fact]
    public void CoinsBestScoreCountersAndPendingGiftKeep()
    {
        Boot();
        // 150 - 40 + 0 leaves 110, and the store's coin balance mirrors it.
        Settings.AddCoin(150);
        Settings.AddCoin(-40);
        Settings.AddCoin(0);
        Assert.Equal(110, Settings.GetCoin());
        Assert.Equal(110, StoreInfo.GetItemByItemId(SoomlaAssets.CURRENCY_COINS_ITEM_ID).GetBalance());
        // Only a strictly higher score updates the best: 10 does once, while a repeat 10 and a 9
        // do not.
        Assert.True(Settings.UpdateBestScore(10));
        Assert.False(Settings.UpdateBestScore(10));
        Assert.False(Settings.UpdateBestScore(9));
        Settings.IncreasePlayCount();
        Settings.IncreasePlayCount();
        // The tutorial shows TutorShowMax times; after the relaunch it no longer shows.
        for (int i = 0; i < Settings.TutorShowMax; i++)
        {
            Assert.True(Settings.ShouldShowTutorial());
            Settings.IncreaseTutorialShownCount();
        }
        Settings.SetPendingGift(50, 2);
        Settings.Save();

        Boot(relaunch: true);
        Assert.Equal(110, Settings.GetCoin());
        Assert.Equal(10, Settings.GetBestScore());
        Assert.Equal(2, Settings.GetPlayCount());
        Assert.False(Settings.ShouldShowTutorial());
        Assert.Equal(50, Settings.GetPendingGift(out int type));
        Assert.Equal(2, type);
        // There is no Save after ClearPendingGift, yet the next relaunch reads amount 0 and type
        // 0.
        Settings.ClearPendingGift();

        Boot(relaunch: true);
        Assert.Equal(0, Settings.GetPendingGift(out type));
        Assert.Equal(0, type);
    }

    [Fact]
    public void CharactersUnlockForCoinsAndRandomIsRestored()
    {
        Boot();
        Assert.Equal(Settings.CHARACTER_DEFAULT, Settings.GetActiveCharacter());
        Assert.True(Settings.IsCharacterUnlocked(Settings.CHARACTER_DEFAULT));
        Assert.True(Settings.IsCharacterUnlocked(Settings.CHARACTER_RANDOM));
        Assert.False(Settings.IsCharacterUnlocked("CHARACTER_3"));
        Assert.False(Settings.IsCharacterUnlocked("CHARACTER_9"));

        // 99 coins are not enough for CHARACTER_3 and nothing is spent; at 100 the unlock succeeds
        // and takes all 100. A repeat unlock returns true and charges nothing.
        Settings.AddCoin(99);
        Assert.False(Settings.UnlockCharacter("CHARACTER_3"));
        Assert.Equal(99, Settings.GetCoin());
        Assert.False(Settings.IsCharacterUnlocked("CHARACTER_3"));
        Settings.AddCoin(1);
        Assert.True(Settings.UnlockCharacter("CHARACTER_3"));
        Assert.True(Settings.UnlockCharacter("CHARACTER_3"));
        Assert.Equal(0, Settings.GetCoin());
        Assert.True(Settings.IsCharacterUnlocked("CHARACTER_3"));

        // A pick flagged true after RANDOM is undone back to RANDOM. A plain pick of CHARACTER_3
        // is kept, and so is a flagged CHARACTER_4 made after that plain pick.
        Settings.SetActiveCharacter(Settings.CHARACTER_RANDOM);
        Settings.SetActiveCharacter("CHARACTER_3", true);
        Assert.True(Settings.IsActivingCharacter("CHARACTER_3"));
        Settings.RestoreRandomCharacter();
        Assert.Equal(Settings.CHARACTER_RANDOM, Settings.GetActiveCharacter());
        Settings.SetActiveCharacter("CHARACTER_3");
        Settings.RestoreRandomCharacter();
        Assert.Equal("CHARACTER_3", Settings.GetActiveCharacter());
        Settings.SetActiveCharacter("CHARACTER_4", true);
        Settings.RestoreRandomCharacter();
        Assert.Equal("CHARACTER_4", Settings.GetActiveCharacter());
    }

    [Fact]
    public void GiftCounterGivesDailyAndPlayCountGifts()
    {
        Boot();
        // The first check on a fresh host gives a time gift of 100 to 134, stored as the pending
        // gift. Consuming it returns that value, clears it and puts the next time gift one day
        // (86400 s) away.
        Assert.True(GiftCounter.CheckGift());
        int first = GiftCounter.CurrentGiftValue;
        Assert.Equal(GT.TimeCounter, GiftCounter.CurrentGiftType);
        Assert.InRange(first, 100, 134);
        Assert.Equal(first, Settings.GetPendingGift(out int type));
        Assert.Equal((int)GT.TimeCounter, type);
        Assert.Equal(first, GiftCounter.ConsumeGift());
        Assert.False(GiftCounter.HasGift);
        Assert.Equal(0, Settings.GetPendingGift(out type));
        Assert.InRange(GiftCounter.TimeToNextGift(), 86399, 86400);

        // One play gives nothing; at 15 plays a play-count gift of 6 to 9 comes, and consuming it
        // leaves the last gift time unchanged.
        Settings.IncreasePlayCount();
        Assert.False(GiftCounter.CheckGift());
        while (Settings.GetPlayCount() < 15) Settings.IncreasePlayCount();
        long last = Settings.GetLastGiftTime();
        Assert.True(GiftCounter.CheckGift());
        Assert.Equal(GT.PlayCounter, GiftCounter.CurrentGiftType);
        Assert.InRange(GiftCounter.CurrentGiftValue, 6, 9);
        GiftCounter.ConsumeGift();
        Assert.Equal(last, Settings.GetLastGiftTime());

        Settings.IncreasePlayCount();
        // With the last gift 86340 s ago, no gift is due and 60 s remain; at 86401 s ago, the wait
        // is negative.
        Settings.SetLastGiftTime(Ago(86400 - 60));
        Assert.False(GiftCounter.CheckGift());
        Assert.InRange(GiftCounter.TimeToNextGift(), 59, 60);
        Settings.SetLastGiftTime(Ago(86401));
        Assert.True(GiftCounter.TimeToNextGift() < 0);
        // A pending play-count gift of 500 is returned as it is. A pending 1, while the daily gift
        // is due, gives way to a time gift of 75 to 134.
        Settings.SetPendingGift(500, (int)GT.PlayCounter);
        Assert.True(GiftCounter.CheckGift());
        Assert.Equal(GT.PlayCounter, GiftCounter.CurrentGiftType);
        Assert.Equal(500, GiftCounter.CurrentGiftValue);
        Settings.SetPendingGift(1, (int)GT.PlayCounter);
        Assert.True(GiftCounter.CheckGift());
        Assert.Equal(GT.TimeCounter, GiftCounter.CurrentGiftType);
        Assert.InRange(GiftCounter.CurrentGiftValue, 75, 134);
        GiftCounter.ConsumeGift();
        Assert.InRange(GiftCounter.TimeToNextGift(), 86399, 86400);
        // After that time gift is consumed, a pending 7 is reported as 7.
        Settings.SetPendingGift(7, (int)GT.PlayCounter);
        Assert.True(GiftCounter.CheckGift());
        Assert.Equal(7, GiftCounter.CurrentGiftValue);

        Boot();
        // SetInitialGiftTime on a fresh host puts the first gift 180 s away.
        Settings.SetInitialGiftTime();
        Assert.InRange(GiftCounter.TimeToNextGift(), 179, 180);
    }

    [Fact]
    public void StoredSoundPreferencesGatePlaying()
    {
        (bool effect, bool music) Plays()
        {
            var a = new GameObject("audio").AddComponent<AudioSource>();
            // A one-second clip: 44100 samples at 44100 Hz, long enough to still be playing when
            // isPlaying is read.
            a.clip = AudioClip.Create("clip", 44100, 1, 44100, false);
            GameSound.PlaySoundEffect(a);
            bool effect = a.isPlaying;
            a.Stop();
            GameSound.PlayBackgroundMusic(a);
            return (effect, a.isPlaying);
        }
        GameHost.Empty();
        GameSound.Initialize();
        Assert.Equal((true, true), Plays());
        // The effect and music switches act independently, and the effect switch survives
        // PlayerPrefs.Save and a relaunch.
        GameSound.SoundEffectEnabled = false;
        Assert.Equal((false, true), Plays());
        PlayerPrefs.Save();

        GameHost.Relaunch();
        GameSound.Initialize();
        Assert.Equal((false, true), Plays());
        GameSound.BackgroundMusicEnabled = false;
        GameSound.SoundEffectEnabled = true;
        Assert.Equal((true, false), Plays());
    }

    [Fact]
    public void InterstitialEverySixthCountedCallWhenLoaded()
    {
        Boot(fetchInterstitial: false);
        // Without a fetched interstitial, 15 counted calls show nothing, but the count is saved.
        for (int i = 0; i < 15; i++) Screw.Heyzap.CountAndShowInterstitial();
        Assert.Equal(0, Count("INTERSTITIAL_AD_HIDE"));
        Settings.Save();

        Boot(relaunch: true);
        // Counting continues from 15, and a hide follows at counts 18 and 24: i / 6 - 2 gives 0
        // for 16 and 17, 1 from 18 and 2 at 24.
        for (int i = 16; i <= 24; i++)
        {
            Screw.Heyzap.CountAndShowInterstitial();
            Assert.Equal(i / 6 - 2, Count("INTERSTITIAL_AD_HIDE"));
        }

        events.Clear();
        string[] states = { "audio_finished", "audio_starting", "dismiss", "hide" };
        // For both ad types, each of the four listener states raises its own event, in the order
        // of states.
        foreach (Type ad in new[] { typeof(HZInterstitialAd), typeof(HZIncentivizedAd) })
            foreach (string state in states) Listener(ad)(state, "default");
        string[] raised = { "AD_AUDIO_FINISH", "AD_AUDIO_START", "INTERSTITIAL_AD_DISMISS", "INTERSTITIAL_AD_HIDE" };
        Assert.Equal(raised.Concat(raised), events.Select(x => x.name));
    }

    [Fact]
    public void RewardedVideoOnEveryFifthCountOnceAndRewards()
    {
        Boot();
        Settings.CurrentVideoReward = 30;
        Settings.AddCoin(12);
        // After three counted calls a rewarded video is available. Watching it adds 30 coins to
        // 12, giving 42, and the next reward is 26 to 28. It also resets the interstitial counter
        // and uses up the availability.
        for (int i = 0; i < 3; i++) Screw.Heyzap.CountAndShowInterstitial();
        Assert.True(Screw.Heyzap.IsIncentivizedAvailable());
        Screw.Heyzap.ShowIncentivized();
        Assert.Equal(42, Settings.GetCoin());
        var reward = Last<CoinRewardedEventParams>("ON_COIN_REWARDED");
        Assert.Equal(30, reward.rewardedCoin);
        Assert.Equal(42, reward.newCoin);
        Assert.InRange(Settings.CurrentVideoReward, 26, 28);
        Assert.Equal(0, Settings.GetInterstitialAdCounter());
        Assert.False(Screw.Heyzap.IsIncentivizedAvailable());

        // Four increments leave the video unavailable, and the fifth makes it available.
        for (int i = 1; i < 5; i++)
        {
            Screw.Heyzap.IncreaseIncentivizedCounter();
            Assert.False(Screw.Heyzap.IsIncentivizedAvailable());
        }
        Screw.Heyzap.IncreaseIncentivizedCounter();
        Assert.True(Screw.Heyzap.IsIncentivizedAvailable());
        // An incomplete view raises INCENTIVIZED_FAILED, pays nothing and still uses up the
        // availability.
        HZIncentivizedAd.NextIncompleteForTests = true;
        Screw.Heyzap.ShowIncentivized();
        Assert.Equal(1, Count("INCENTIVIZED_FAILED"));
        Assert.Equal(1, Count("ON_COIN_REWARDED"));
        Assert.Equal(42, Settings.GetCoin());
        Assert.False(Screw.Heyzap.IsIncentivizedAvailable());
    }

    [Fact]
    public void BannerShowsOnceHidesShowsAgainAndIsDestroyed()
    {
        Boot();
        // Making the banner visible before any ShowBanner shows nothing, and a second ShowBanner
        // does not show it twice.
        Screw.Heyzap.SetBannerVisibility(true);
        Assert.Equal(0, Calls("ShowWithOptions"));
        Screw.Heyzap.ShowBanner();
        Screw.Heyzap.ShowBanner();
        Assert.Equal(1, Calls("ShowWithOptions"));
        Screw.Heyzap.SetBannerVisibility(false);
        Assert.Equal(1, Calls("Hide"));
        Screw.Heyzap.SetBannerVisibility(true);
        Assert.Equal(2, Calls("ShowWithOptions"));
        Screw.Heyzap.DestroyBanner();
        Assert.Equal(1, Calls("Destroy"));
        // Once the banner is destroyed, hiding it calls nothing, and ShowBanner shows it again.
        Screw.Heyzap.SetBannerVisibility(false);
        Assert.Equal(1, Calls("Hide"));
        Screw.Heyzap.ShowBanner();
        Assert.Equal(3, Calls("ShowWithOptions"));
    }

    [Fact]
    public void BillingPurchasesRaiseTheirEventsAndPaidPackRemovesAds()
    {
        Boot();
        Billing.Initialize();
        // Each AddCoin raises COIN_BOUGHT with the change and the new total: 5 then -2 ends at 3.
        Settings.AddCoin(5);
        Settings.AddCoin(-2);
        var changed = Last<CoinRewardedEventParams>("COIN_BOUGHT");
        Assert.Equal(2, Count("COIN_BOUGHT"));
        Assert.Equal(3, changed.newCoin);
        Assert.Equal(-2, changed.rewardedCoin);

        // An unpaid package 1 raises the start and finish events but adds no coins and keeps ads
        // on.
        Billing.BuyPackage1();
        Assert.Equal(new[] { "PURCHASE_START", "PURCHASE_FINISH" }, events.Skip(2).Select(x => x.name));
        Assert.Equal(SoomlaAssets.PACKAGECOIN_1_ITEM_ID, Last<PurchaseEventParams>("PURCHASE_FINISH").itemID);
        Assert.Equal(3, Settings.GetCoin());
        Assert.True(Billing.ShouldShowAds());

        Screw.Heyzap.ShowBanner();
        // The finally block resets the static paid flag, so later purchases are unpaid again.
        SoomlaStore.PaidForTests = true;
        try { Billing.BuyPackage2(); }
        finally { SoomlaStore.PaidForTests = false; }
        // The paid package 2 adds 750 coins, giving 753, and raises COIN_BOUGHT from two to four
        // times. It turns ads off and destroys the banner once.
        Assert.Equal(753, Settings.GetCoin());
        Assert.Equal(4, Count("COIN_BOUGHT"));
        var bought = Last<CoinRewardedEventParams>("COIN_BOUGHT");
        Assert.Equal(750, bought.rewardedCoin);
        Assert.Equal(753, bought.newCoin);
        Assert.Equal("PURCHASE_FINISH", events.Last().name);
        Assert.False(Billing.ShouldShowAds());
        Assert.Equal(1, Calls("Destroy"));

        // An unexpected store error also raises PURCHASE_FINISH, the third one.
        StoreEvents.OnUnexpectedStoreError(3);
        Assert.Equal(3, Count("PURCHASE_FINISH"));
    }
}

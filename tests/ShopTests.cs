/*
 * End-to-end tests that drive the game through text commands (waits, taps, drags, clicks on named
 * handlers, key presses) sent to Program.Command. They then check scene visibility, Settings
 * values, the recorded ad and Android call logs, and Host.Errors. Each test starts a fresh host
 * with GameHost.Start, and four of the five reach the game-over screen through Round before using
 * the character scroll, gift box, coin shop or menu buttons. Test flags on the ad and store stubs
 * steer outcomes, and each test ends by requiring that no errors were logged.
 */
using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Sends the commands one at a time in the given order, so a "wait" placed after an action
    /// separates it in time from the next one.
    /// </summary>
    static void Do(params string[] cmds) { foreach (var c in cmds) Program.Command(c); }
    /// <summary>
    /// Reads activeSelf, the object's own flag, so this ignores whether a parent is inactive.
    /// </summary>
    static bool On(string name) => Scenes.Named[name].activeSelf;
    /// <summary>
    /// Looked up again on every access rather than cached, so each read sees the current GiftBox
    /// object.
    /// </summary>
    static GiftBoxCtrl Gift => GameHost.Find<GiftBoxCtrl>("GiftBox");

    /// <summary>Starts a round from home with a tap and lets the runner fall at the first hole.</summary>
    static void Round()
    {
        Do("wait 1", "tap");
        // The test fails here if game over is not reached before RunUntil's limit of 20.
        Assert.True(GameHost.RunUntil(() => MainState.state == MainState.State.GameOver, 20));
        // The closing wait lets the game-over screen, including the gift box, settle before
        // callers inspect it.
        Do("wait 3");
    }

    /// <summary>
    /// Press and release are separate clicks on the box's begin and end handlers, and the closing
    /// wait lets the opening finish before results are read.
    /// </summary>
    static void OpenGift() => Do("click GiftBox OnTouch_Gift_Begin", "click GiftBox OnTouch_Gift_End", "wait 2");

    /// <summary>
    /// Finds the one item at local x zero, within 0.001. Single throws if none or several match, so
    /// a scroll stopped between items fails the test.
    /// </summary>
    static string Centre(HeroScrollCtrl scroll) =>
        scroll.GetComponentsInChildren<ItemCtrl>().Single(i => Mathf.Abs(i.transform.localPosition.x) < 0.001f).id;

    [Fact]
    public void CharacterShopScrollsSnapsUnlocksByLikeAndPlays()
    {
        GameHost.Start();
        var scroll = GameHost.Find<HeroScrollCtrl>("Scroll");
        // the row works in its own frame wherever its container stands
        scroll.transform.position += new Vector3(4, 1, 0);
        Do("wait 1", "click MainMenu OnTouch_ShopBtn", "wait 1");
        Assert.True(On("Shop") && On("Scroll") && !On("Home"));
        Assert.Equal("CHARACTER_0", Centre(scroll));
        // A drag of -100 must snap forward by exactly one item, from CHARACTER_0 to CHARACTER_1.
        Do("drag -100", "wait 2");
        Assert.Equal("CHARACTER_1", Centre(scroll));
        Assert.Equal(1, scroll.selectedOutline.transform.localScale.z);
        // CHARACTER_1 is shown under the name "Random".
        Assert.Equal("Random", scroll.characterName.text);
        var xs = scroll.GetComponentsInChildren<ItemCtrl>().Select(i => i.transform.localPosition.x).ToArray();
        // Zip pairs each item with the next, so every adjacent gap must be 2 to three decimals.
        // This also requires GetComponentsInChildren to return the items in left-to-right order.
        Assert.All(xs.Zip(xs.Skip(1)), p => Assert.Equal(2, p.Second - p.First, 3));

        Do("drag -120", "wait 2");
        Assert.Equal("CHARACTER_2", Centre(scroll));
        // CHARACTER_2 is locked yet offers the like button, unlike CHARACTER_3 below, which offers
        // neither.
        Assert.True(scroll.likeBtn.activeSelf && !scroll.playBtn.activeSelf);
        Do("click Shop OnTouch_LikeBtn", "wait 2");
        // Liking makes a recorded Android call, and that alone unlocks the character and swaps
        // like for play.
        Assert.Contains("android: com.mellalin.screw.utils.Utils.openFacebook(503287153144438, telbetorgames)", AndroidJavaObject.Calls);
        Assert.True(Settings.IsCharacterUnlocked("CHARACTER_2"));
        Assert.True(!scroll.likeBtn.activeSelf && scroll.playBtn.activeSelf);
        Do("click MainMenu OnTouch_ShopPlayAgainBtn", "wait 1");
        Assert.Equal("CHARACTER_2", Settings.GetActiveCharacter());
        Assert.True(!On("Shop") && On("Home"));
        // The player's mesh must use the very texture of character prefab index 2, so the active
        // choice is applied to the player.
        var tex = scroll.hippoSource.characters[2].GetComponent<Renderer>().sharedMaterial.GetTexture("_MainTex");
        Assert.Same(tex, MainGameObject.Main.playerCtr.meshRener.sharedMaterial.GetTexture("_MainTex"));

        // a locked character offers neither button and play on it changes nothing
        Do("click MainMenu OnTouch_ShopBtn", "wait 1", "drag -120", "wait 2");
        Assert.Equal("CHARACTER_3", Centre(scroll));
        Assert.True(!scroll.likeBtn.activeSelf && !scroll.playBtn.activeSelf);
        Do("click MainMenu OnTouch_ShopPlayAgainBtn", "wait 1");
        Assert.Equal("CHARACTER_2", Settings.GetActiveCharacter());
        Assert.True(!On("Shop") && On("Home"));
        // the shop opens on the active character; back closes it and keeps that one
        Do("click MainMenu OnTouch_ShopBtn", "wait 1");
        // Reopening centres the active character even though the scroll was left on CHARACTER_3.
        Assert.Equal("CHARACTER_2", Centre(scroll));
        Do("drag 300", "wait 2");
        Assert.Equal("CHARACTER_0", Centre(scroll));
        // Escape acts as back, and browsing to CHARACTER_0 alone does not change the active
        // character.
        Do("key Escape", "wait 1");
        Assert.Equal("CHARACTER_2", Settings.GetActiveCharacter());
        Assert.True(!On("Shop") && On("Home"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GiftBoxPlaysTheVideoThenRollsRandomCharacters()
    {
        GameHost.Start();
        // Four counter increments make the box offer a video after the round, and a fifth makes
        // the video unavailable again.
        for (int i = 0; i < 4; i++) Screw.Heyzap.IncreaseIncentivizedCounter();
        Round();
        Assert.True(Gift.gameObject.activeSelf);
        Assert.Equal("video", Gift.giftIcon.sprite.name);
        int coins = Settings.GetCoin();
        OpenGift();
        // The ad stub logs a completed Show, which pays 20 coins and sets the "+20" label.
        Assert.Contains(Host.Log, l => l.StartsWith("ads: HZIncentivizedAd.Show() -> show, incentivized_result_complete"));
        Assert.Equal(coins + 20, Settings.GetCoin());
        Assert.Equal("+20", Gift.giftCoinText.text);
        Assert.False(Screw.Heyzap.IsIncentivizedAvailable());

        // back from the coin shop the box offers the random character
        Settings.AddCoin(250);
        // Returning from the coin shop switches the box to random-character mode.
        Do("click MainMenu OnTouch_CoinChargeBtn", "wait 1", "click MainMenu OnTouch_BackCoinChargeBtn", "wait 1");
        Assert.Equal("random", Gift.giftIcon.sprite.name);
        for (int roll = 0; roll < 2; roll++)
        {
            // The second pass re-rolls through its own button instead of returning from the coin
            // shop.
            if (roll > 0) Do("click GiftBox OnTouch_ReRandomCharacter", "wait 1");
            coins = Settings.GetCoin();
            OpenGift();
            Assert.Equal(coins - 100, Settings.GetCoin());
            string id = Settings.GetActiveCharacter();
            // Each roll costs 100 coins and unlocks and activates one of characters 3 to 5.
            Assert.Contains(id, new[] { "CHARACTER_3", "CHARACTER_4", "CHARACTER_5" });
            Assert.True(Settings.IsCharacterUnlocked(id) && Gift.giftCharacterOpened.gameObject.activeSelf);
            // The re-roll button shows exactly when the remaining balance covers another roll,
            // e.g. 150 coins left shows it and 50 hides it.
            Assert.Equal(Settings.GetCoin() >= 100, Gift.giftCharacterRandom.gameObject.activeSelf);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GiftBoxFallsBackFromAFailedVideoAndPaysPlayAndDailyGifts()
    {
        GameHost.Start();
        for (int i = 0; i < 4; i++) Screw.Heyzap.IncreaseIncentivizedCounter();
        // One play short of GiftPlayCount, so this round completes the play-count gift that the
        // failed video falls back to.
        Settings.SetInt("PLAY_COUNT", GiftCounter.GiftPlayCount - 1);
        // Saved to show later that the play-count gift leaves the daily timer untouched.
        long timer = Settings.GetLastGiftTime();
        Round();
        Assert.Equal("video", Gift.giftIcon.sprite.name);
        int coins = Settings.GetCoin();
        // The next video reports incomplete, so no coins are paid and the box switches to the gift
        // icon.
        Heyzap.HZIncentivizedAd.NextIncompleteForTests = true;
        Do("click GiftBox OnTouch_Gift_Begin", "click GiftBox OnTouch_Gift_End", "wait 1");
        Assert.Equal(coins, Settings.GetCoin());
        Assert.Equal("gift", Gift.giftIcon.sprite.name);
        Assert.Equal(GiftCounter.GiftType.PlayCounter, GiftCounter.CurrentGiftType);
        OpenGift();
        Assert.InRange(Settings.GetCoin() - coins, 6, 9);
        // The label shows the exact gain, e.g. "+7" for 7 coins.
        Assert.Equal("+" + (Settings.GetCoin() - coins), Gift.giftCoinText.text);
        Assert.Equal(timer, Settings.GetLastGiftTime());
        Assert.False(GiftCounter.HasGift);

        // a video gone before the release falls back too, here to no mode at all
        Do("tap", "wait 2");
        for (int i = 0; i < 4; i++) Screw.Heyzap.IncreaseIncentivizedCounter();
        Round();
        Assert.Equal("video", Gift.giftIcon.sprite.name);
        // This fifth increment lands after the video icon is shown. At release no video is
        // available and no other gift is due, so the box stops animating and hides.
        Screw.Heyzap.IncreaseIncentivizedCounter();
        Do("click GiftBox OnTouch_Gift_Begin", "click GiftBox OnTouch_Gift_End", "wait 1");
        Assert.False(Gift.animating || Gift.gameObject.activeSelf);

        Do("tap", "wait 2");
        // A last gift time two days back makes the daily time gift due.
        Settings.SetLastGiftTime(DateTime.Now.AddDays(-2).Ticks);
        Round();
        Assert.Equal(GiftCounter.GiftType.TimeCounter, GiftCounter.CurrentGiftType);
        coins = Settings.GetCoin();
        OpenGift();
        Assert.InRange(Settings.GetCoin() - coins, 75, 134);
        // Opening restarts the daily timer, so the wait to the next gift is within a minute of the
        // full GiftTimeSeconds.
        Assert.True(GiftCounter.TimeToNextGift() > GiftCounter.GiftTimeSeconds - 60);
        Assert.Equal(0, Settings.GetPendingGift(out _));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CoinShopBuysThroughTheStoreUnpaidThenPaid()
    {
        GameHost.Start();
        Round();
        // Without counter increments, the fresh game shows no gift box after its first round.
        Assert.False(Gift.gameObject.activeSelf);
        int coins = Settings.GetCoin();
        bool waited = false, exited = false;
        // Samples the Waiting overlay at the moment PURCHASE_START fires, so the test can check it
        // was up during the purchase and gone afterwards.
        EventManager.StartListening("PURCHASE_START", p => waited = On("Waiting"));
        EventManager.StartListening("EXIT_BUY_COIN", p => exited = true);
        Do("click MainMenu OnTouch_CoinChargeBtn", "wait 1");
        Assert.True(On("BuyCoin") && On("Pack3"));
        Do("click BuyCoin OnTouchPack1");
        Assert.True(waited && !On("Waiting"));
        // The unpaid purchase adds no coins and leaves ads on.
        Assert.Equal(coins, Settings.GetCoin());
        Assert.True(Billing.ShouldShowAds());
        try
        {
            SoomlaStore.PaidForTests = true;
            Do("click BuyCoin OnTouchPack2");
        }
        finally { SoomlaStore.PaidForTests = false; }
        Assert.Equal(coins + 750, Settings.GetCoin());
        // Paying for pack 2 adds 750 coins, turns ads off and destroys the banner.
        Assert.False(Billing.ShouldShowAds());
        Assert.Contains("ads: HZBannerAd.Destroy()", Host.Log);
        var text = GameHost.Find<UnityEngine.UI.Text>("Coin");
        // The label counts up: just after the purchase it lies between the old balance and one
        // short of the new one, and after a wait it shows the full total.
        Assert.InRange(int.Parse(text.text), coins, coins + 749);
        Do("wait 1");
        Assert.Equal((coins + 750).ToString(), text.text);
        Do("click MainMenu OnTouch_BackCoinChargeBtn", "wait 1");
        Assert.True(exited && !On("BuyCoin"));
        Assert.Equal("random", Gift.giftIcon.sprite.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ShareRateRankLikeSoundAndHowToPlay()
    {
        GameHost.Start();
        Round();
        // Set after the round, so the shared message is in French.
        Localizer.Language = SystemLanguage.French;
        string png = Path.Combine(Application.persistentDataPath, "screenshot.png");
        // The four buttons are clicked in order. Their Android calls must be the last four
        // recorded once FileUtils calls are excluded.
        Do("click MainMenu OnTouch_TwiterBtn", "click MainMenu OnTouch_RateBtn", "click MainMenu OnTouch_RankBtn", "click MainMenu OnTouch_LikeBtn");
        // The share writes a screenshot that starts with the first four bytes of the PNG
        // signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
        Assert.Equal(new[] {
            "android: com.mellalin.screw.twitter.Twitter.tweet(0, J'ai fait " + MainMenuCtrl.scoreValue
                + " points dans #RingHop ! Tu peux faire mieux ? https://play.google.com/store/apps/details?id=com.telbetor.stonyroad, " + png + ")",
            "android: com.mellalin.screw.store.StoreUtils.openStore(com.telbetor.stonyroad)",
            "android: com.mellalin.screw.gameservice.GameService.showLeaderboard(LEADERBOARD_ID_PLACEHOLDER)",
            "android: com.mellalin.screw.utils.Utils.openFacebook(503287153144438, telbetorgames)" },
            AndroidJavaObject.Calls.Where(c => !c.Contains("FileUtils")).TakeLast(4));

        Assert.False(On("Tutorial"));
        Do("click MainMenu OnTouch_HowPlay");
        Assert.True(On("Tutorial"));

        // While muted, the tap's click sound does not play and the SoundOff icon shows.
        Do("click MainMenu OnTouch_SoundBtn", "tap", "wait 1");
        Assert.True(MainAudio.Main.isMute && On("SoundOff") && !On("SoundOn"));
        Assert.False(MainAudio.Main.IsPlayingSound(TypeAudio.Click));
        // After unmuting, the tap starts a game and its StartGame sound plays.
        Do("click MainMenu OnTouch_SoundBtn", "tap");
        Assert.True(!MainAudio.Main.isMute && On("SoundOn") && !On("SoundOff"));
        Assert.True(MainAudio.Main.IsPlayingSound(TypeAudio.StartGame));
        Assert.Empty(Host.Errors);
    }
}

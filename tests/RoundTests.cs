/*
 * Plays whole rounds through simulated screen taps and key presses. AutoPlay reads the road ring
 * and box stacks each frame to decide whether to tap, so a round can score before it is lost. The
 * tests check scoring, coins picked up and what reaches settings and services at game over. They
 * also cover pausing with Escape, the return to the home screen, and native messages and app pause
 * reaching events, ads, the time policy and notifications.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// Every tap lands at this one screen point.
    /// </summary>
    const float X = 540, Y = 960;

    /// <summary>A player: jumps when a hole or a higher wall is two cubes ahead (a hole also one), and again when coming down over a hole or dropping into one.</summary>
    public static void AutoPlay(float seconds, System.Func<bool> until)
    {
        var road = PreloadScene.Instance.roadCtr;
        // Runs at most seconds × 60 frames; for example, 60 seconds is 3600. Each frame is either
        // a tap or a plain step, and the loop stops early once until returns true.
        for (int f = 0; f < seconds * 60 && !until(); f++)
        {
            var runner = MainGameObject.Main.playerCtr;
            // height(k) is the top of the column k places behind road.index in the ring, wrapped
            // with childCount: the cube's y plus the number of boxes on it. With index 1 and 20
            // cubes, k = 2 reads cube 19.
            System.Func<int, float> height = k => { int i = (road.index - k + road.childCount) % road.childCount;
                return road.listCubeUnit[i].transform.position.y + PreloadScene.Instance.boxSG.listBoxUsing[i].Count; };
            float at = Mathf.Max(0, height(0));
            // A column is "off" when it stands more than 0.3 above the runner's current column or
            // dips below -0.3, a hole.
            System.Func<int, bool> off = k => height(k) > at + 0.3f || height(k) < -0.3f;
            bool tap = !runner.isJumping && !runner.isFalling ? !off(1) && off(2) || height(1) < -0.3f
                : runner.step < 0 && (height(0) < -0.3f && height(1) < -0.3f || height(2) > 0.3f && runner.transform.position.y < 2)
                  || runner.transform.position.y < 0.5f && runner.transform.position.y > -1.5f;
            if (tap) Host.Tap(X, Y); else Host.Step();
        }
    }

    [Fact]
    public void ARoundScoresAndEndsInTheGameOverScreen()
    {
        GameHost.Start(seed: 3);
        Host.Run(12);
        Assert.Equal(MainState.State.Home, MainState.state);
        Assert.True(MainGameObject.Main.playerCtr.transform.position.y > 0.5f);
        Host.Tap(X, Y);
        Assert.Equal(MainState.State.Play, MainState.state);
        // AutoPlay stops as soon as the score reaches 3, or after 60 seconds.
        AutoPlay(60, () => MainMenuCtrl.scoreValue >= 3);
        Assert.True(MainMenuCtrl.scoreValue >= 3);
        var road = PreloadScene.Instance.roadCtr;
        CubeUnit ahead = road.listCubeUnit[(road.index - 2 + road.childCount) % road.childCount];
        int coins = MainGameObject.Main.playerCtr.CoinEarn;
        // The cube at index - 2 is the one AutoPlay reads as two ahead. StartMove on it adds
        // exactly one coin within half a second.
        ahead.StartMove(ahead.UpdatePos(Vector3.zero), 7, false, true, null, false);
        Host.Run(0.5f);
        Assert.Equal(coins + 1, MainGameObject.Main.playerCtr.CoinEarn);
        Assert.True(GameHost.RunUntil(() => MainState.state == MainState.State.GameOver, 30));
        int score = MainMenuCtrl.scoreValue, earned = MainGameObject.Main.playerCtr.CoinEarn;
        // Three more seconds let game-over handling finish. After that, best score, coins, a play
        // count of 1 and an interstitial counter of 1 are saved, and submitScore is called with
        // the score as its last argument.
        Host.Run(3);
        Assert.Equal(score, Settings.GetBestScore());
        Assert.Equal(earned, Settings.GetCoin());
        Assert.Equal(1, Settings.GetPlayCount());
        Assert.Equal(1, Settings.GetInterstitialAdCounter());
        Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("submitScore") && c.Contains(", " + score + ")"));
        Assert.True(Scenes.Named["GameOver"].activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BackPausesAndResumesAndAfterAGameOverATapGoesHome()
    {
        GameHost.Start();
        Host.Tap(X, Y);
        Host.Run(0.5f);
        // The position is taken 0.1 seconds after Escape. Over the next second the state is Pause,
        // timeScale is 0 and the runner does not move.
        Host.Key(KeyCode.Escape); Host.Run(0.1f);
        Vector3 at = MainGameObject.Main.playerCtr.transform.position;
        Host.Run(1);
        Assert.Equal(MainState.State.Pause, MainState.state);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Scenes.Named["Pause"].activeSelf);
        Assert.True(at == MainGameObject.Main.playerCtr.transform.position);
        // A second Escape resumes play on the next frame and restores timeScale 1.
        Host.Key(KeyCode.Escape); Host.Step();
        Assert.Equal(MainState.State.Play, MainState.state);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Scenes.Named["Pause"].activeSelf);

        Assert.True(GameHost.RunUntil(() => MainState.state == MainState.State.GameOver, 30));
        // The tap after game over must bring a new MainGameObject, an empty set of box stacks, a
        // reset road and a score of 0. The tap after that starts a round that is still running a
        // second later.
        MainGameObject before = MainGameObject.Main;
        Host.Run(3);
        Host.Tap(X, Y);
        Host.Run(1);
        Assert.Equal(MainState.State.Home, MainState.state);
        Assert.NotSame(before, MainGameObject.Main);
        Assert.True(Scenes.Named["Home"].activeSelf);
        Assert.False(Scenes.Named["GameOver"].activeSelf);
        Assert.False(PreloadScene.Instance.roadCtr.isGameover);
        Assert.All(PreloadScene.Instance.boxSG.listBoxUsing, l => Assert.Empty(l));
        Assert.Equal(0, MainMenuCtrl.scoreValue);
        Host.Tap(X, Y);
        Assert.Equal(MainState.State.Play, MainState.state);
        Host.Run(1);
        Assert.False(MainGameObject.Main.playerCtr.isGameover);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NativeMessagesAndAppPauseReachTheServices()
    {
        GameHost.Start();
        var boot = GameHost.Find<Bootstrap>("Bootstrap");
        var heard = new System.Collections.Generic.List<string>();
        // Listeners are registered before the messages, so heard keeps the order in which events
        // are raised.
        foreach (string e in new[] { "ON_NATIVE_MESSAGE", "AD_AUDIO_START", "TELBETOR_PROMO_START_VIDEO", "AD_AUDIO_FINISH", "TELBETOR_PROMO_STOP_VIDEO" })
            EventManager.StartListening(e, p => heard.Add(e));
        boot.OnNativeMessage("PromotionStartVideo");
        boot.OnNativeMessage("PromotionStopVideo");
        // Each promotion message first raises ON_NATIVE_MESSAGE, then the ad-audio event, then the
        // promotion video event.
        Assert.Equal(new[] { "ON_NATIVE_MESSAGE", "AD_AUDIO_START", "TELBETOR_PROMO_START_VIDEO", "ON_NATIVE_MESSAGE", "AD_AUDIO_FINISH", "TELBETOR_PROMO_STOP_VIDEO" }, heard);

        // The banner is destroyed and the log cleared first, so the banner show after
        // PromotionDidClose is the only one in the log.
        Screw.Heyzap.DestroyBanner();
        Host.Log.Clear();
        boot.OnNativeMessage("PromotionDidClose");
        Assert.Contains(Host.Log, l => l.Contains("HZBannerAd.ShowWithOptions"));
        // After the toggle and one step, TimePolicy.dt equals Time.deltaTime and "Policy = 0" is
        // logged.
        boot.OnNativeMessage("TimePolicy.TogglePolicy");
        Host.Step();
        Assert.Equal(Time.deltaTime, TimePolicy.dt);
        Assert.Contains("Policy = 0", Host.Log);
        boot.OnNativeMessage("HeyzapAds.ShowMediationTestSuite");
        Assert.Contains(Host.Log, l => l.Contains("ShowMediationTestSuite"));

        string prefs = System.IO.Path.Combine(GameHost.Dir, "PlayerPrefs.json");
        // The prefs file is deleted so that its reappearance shows the app pause saved
        // PlayerPrefs.
        System.IO.File.Delete(prefs);
        Host.SendApplicationPause(true);
        string text = LocalizeMessage.Instance.GetLocalized("NOTIFICATION").text;
        // Pausing schedules notification 1 with the localized NOTIFICATION text; resuming ends
        // with a cancel of notification 1 as the last native call.
        Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("Notification.schedule(1, ") && c.Contains(text));
        Assert.True(System.IO.File.Exists(prefs));
        Host.SendApplicationPause(false);
        Assert.EndsWith("Notification.cancel(1)", AndroidJavaObject.Calls.Last());
        Assert.Empty(Host.Errors);
    }
}

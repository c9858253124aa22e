/*
 * Checks that starting the game host runs the Bootstrap start-up once. After start-up, events
 * reach listeners, the settings and store values are set and the frame rate is 60. A second
 * Bootstrap added later must not add another TimePolicy or reset the last gift time, and a
 * listener added before it must still hear events.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootstrapStartsTheServicesOnce()
    {
        GameHost.Start();
        Assert.Empty(Host.Errors);
        GameObject boot = Scenes.Named["Bootstrap"];
        int heard = 0;
        EventManager.StartListening("PING", p => heard++);
        EventManager.TriggerEvent("PING", null);
        Assert.Equal(1, heard);
        Assert.Equal(0, StoreInfo.GetItemByItemId(SoomlaAssets.CURRENCY_COINS_ITEM_ID).GetBalance());
        Assert.True(Heyzap.HZIncentivizedAd.IsAvailable());
        Assert.NotNull(boot.GetComponent<TimePolicy>());
        Assert.NotEqual(0, Settings.GetLastGiftTime());
        Assert.Equal(60, Application.targetFrameRate);

        long giftTime = Settings.GetLastGiftTime();
        // heard reaching 2 shows that the listener added before this object still gets exactly one
        // call per trigger after the second Bootstrap appears.
        var second = new GameObject("Second Bootstrap", typeof(Bootstrap));
        EventManager.TriggerEvent("PING", null);
        Assert.Equal(2, heard);
        Assert.Null(second.GetComponent<TimePolicy>());
        Assert.Equal(giftTime, Settings.GetLastGiftTime());
        Assert.Empty(Host.Errors);
    }
}

/*
 * Runs the game's one-time startup when this object first wakes, and passes app pause, app resume
 * and native messages on to the rest of the game, mostly as EventManager events. The static
 * initialized flag means startup runs only once per process, even if another Bootstrap wakes after
 * a scene load.
 */
using System;
using UnityEngine;

public class Bootstrap : MonoBehaviour
{
    void Awake()
    {
        if (!initialized)
        {
            EventManager.Initialize();
            GameSound.Initialize();
            Localizer.Initialize();
            Billing.Initialize();
            // Passing ShouldShowAds() means the interstitial is fetched only when ads should show;
            // the rewarded video is fetched either way.
            Screw.Heyzap.Start(Billing.ShouldShowAds());
            GameCenter.Authentication();
            ScreenCapture.LazyInitRenderTexture();
            Application.targetFrameRate = 60;
            if (Billing.ShouldShowAds())
            {
                TelbetorPromo.RequestTelbetorPromo();
                Screw.Heyzap.ShowBanner();
            }
            // The check means this call never adds a second TimePolicy to an object that already
            // has one.
            if (GetComponent<TimePolicy>() == null)
            {
                gameObject.AddComponent<TimePolicy>();
            }

            Settings.SetInitialGiftTime();
            initialized = true;
        }
    }

    void OnApplicationPause(bool paused)
    {
        // On pause, the gift notification is scheduled and Settings is saved; on resume, the
        // pending gift notification is cleared.
        if (paused)
        {
            GiftCounter.ScheduleNotification();        
            EventManager.TriggerEvent("ON_GAME_PAUSE", null);
            Settings.Save();
        }
        else
        {
            Notifications.Clear(Notifications.GIFT_CODE); 
        }
    }

#pragma warning disable 0219
    public void OnNativeMessage(String msg)
    {
        // Every message is broadcast first, and the separate ifs below add handling for specific
        // strings.
        EventManager.TriggerEvent("ON_NATIVE_MESSAGE", new EventManager.NativeMessageEventParams(msg));

        if (msg == "PromotionStartVideo")
        {
            EventManager.TriggerEvent("AD_AUDIO_START", null);
            EventManager.TriggerEvent("TELBETOR_PROMO_START_VIDEO", null);
        }
        if (msg== "PromotionStopVideo")
        {
            EventManager.TriggerEvent("AD_AUDIO_FINISH", null);
            EventManager.TriggerEvent("TELBETOR_PROMO_STOP_VIDEO", null);
        }
        if (msg == "PromotionDidFailToLoad" || msg=="PromotionDidClose")
        {
            if (Billing.ShouldShowAds())
            {
                Screw.Heyzap.ShowBanner();
            }
        }
        if(msg=="TimePolicy.TogglePolicy")
        {
            TimePolicy.TogglePolicy();
        }
        if(msg=="HeyzapAds.ShowMediationTestSuite")
        {
            Heyzap.HeyzapAds.ShowMediationTestSuite();
        }
    }
    static bool initialized = false;
}

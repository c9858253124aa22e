// Stand-in (ads) for the Heyzap ad SDK: no network. Fetch makes an ad type available; Show reports
// its display states to the game's listener and uses the ad up until the next Fetch.
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;

        /// <summary>
        /// This stub only logs, while the real HeyzapAds.Start starts the SDK with the publisher id
        /// and flags.
        /// </summary>
        public static void Start(string publisherId, int flags) { Debug.Log("ads: HeyzapAds.Start(" + publisherId + ", " + flags + ")"); }

        public static void ShowMediationTestSuite() { Debug.Log("ads: HeyzapAds.ShowMediationTestSuite()"); }
    }

    /// <summary>One full-screen ad type: available after Fetch, used by Show.</summary>
    internal class AdSlot
    {
        readonly string name;
        bool available;
        Action<string, string> listener;

        internal AdSlot(string name) { this.name = name; }

        internal void SetDisplayListener(Action<string, string> l) { listener = l; Debug.Log("ads: " + name + ".SetDisplayListener()"); }

        internal void Fetch() { available = true; Debug.Log("ads: " + name + ".Fetch()"); }

        internal bool IsAvailable() { Debug.Log("ads: " + name + ".IsAvailable() -> " + available); return available; }

        internal bool Show(params string[] states)
        {
            Debug.Log("ads: " + name + ".Show()" + (available ? " -> " + string.Join(", ", states) : " -> nothing fetched"));
            if (!available) return false;
            available = false;
            foreach (string state in states) listener?.Invoke(state, "default");
            return true;
        }
    }

    public static class HZInterstitialAd
    {
        static readonly AdSlot slot = new AdSlot("HZInterstitialAd");

        public static void SetDisplayListener(Action<string, string> listener) { slot.SetDisplayListener(listener); }
        public static void Fetch() { slot.Fetch(); }
        public static bool IsAvailable() { return slot.IsAvailable(); }
        /// <summary>
        /// In this stub, Show reports "show" and then "hide" at once, within the call, and does so
        /// only after a Fetch. A real interstitial stays on screen until it is closed.
        /// </summary>
        public static void Show() { slot.Show("show", "hide"); }
    }

    public static class HZIncentivizedAd
    {
        /// <summary>For tests only: the next rewarded video shown ends incomplete.</summary>
        public static bool NextIncompleteForTests;

        static readonly AdSlot slot = new AdSlot("HZIncentivizedAd");

        public static void SetDisplayListener(Action<string, string> listener) { slot.SetDisplayListener(listener); }
        public static void Fetch() { slot.Fetch(); }
        public static bool IsAvailable() { return slot.IsAvailable(); }

        public static void Show()
        {
            if (slot.Show("show", NextIncompleteForTests ? "incentivized_result_incomplete" : "incentivized_result_complete", "hide")) NextIncompleteForTests = false;
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    /// <summary>The banner reports "show" when it appears and "hide" when it goes.</summary>
    public static class HZBannerAd
    {
        static Action<string, string> listener;
        static bool visible;

        public static void SetDisplayListener(Action<string, string> l) { listener = l; Debug.Log("ads: HZBannerAd.SetDisplayListener()"); }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            Debug.Log("ads: HZBannerAd.ShowWithOptions(" + options.Position + ")");
            SetVisible(true);
        }

        public static void Hide() { Debug.Log("ads: HZBannerAd.Hide()"); SetVisible(false); }

        public static void Destroy() { Debug.Log("ads: HZBannerAd.Destroy()"); SetVisible(false); }

        static void SetVisible(bool show)
        {
            if (visible == show) return;
            visible = show;
            listener?.Invoke(show ? "show" : "hide", "default");
        }
    }
}

/*
 * Wraps the ad SDK. Start registers the display listeners, fetches ads and loads the stored ad
 * counters from Settings, so the counting calls depend on it having run. An interstitial is shown
 * when its counter reaches a multiple of six and one is loaded. A rewarded video is offered when
 * its counter is a multiple of five and that count has not been used yet; watching one restarts
 * the interstitial count. The listeners turn SDK state strings into EventManager events, and a
 * completed rewarded video pays coins and sets the next reward.
 */
using Heyzap;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Screw
{
    public class Heyzap
    {
        public const int RewardCoinValue = 20;
        public const int MaxRewardCoin = 20;
        public const int MinRewardCoin = 20;
        /// <summary>
        /// An interstitial can show on counts 6, 12, 18 and so on.
        /// </summary>
        private const int InterstitialFrequency = 6;
        private const int IncentivizedFrequency = 5;

        private static bool bannerShown;
        private static int interstitialCounter;
        private static int incentivizedCounter;
        /// <summary>
        /// This is the incentivized count at which a video was last shown. The value -1 means none
        /// yet, so count 0 can still qualify.
        /// </summary>
        private static int consumedIncentivized = -1;

        public static void Start(bool fetchInterstitial)
        {
            // Automatic fetching is disabled, so an ad loads only when Fetch is called, as here
            // and after each show.
            HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID",HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);
            HZInterstitialAd.SetDisplayListener(InterstitialDisplayListener);
            HZIncentivizedAd.SetDisplayListener(IncentivizedDisplayListener);
            HZBannerAd.SetDisplayListener(BannerAdDisplayListener);
            HZIncentivizedAd.Fetch();                                           //Prepare IncentivizedAd.

            if (fetchInterstitial)
            {
                HZInterstitialAd.Fetch();
            }

            // The counters resume from the values read through Settings, and every change below
            // writes them back.
            interstitialCounter = Settings.GetInterstitialAdCounter();
            incentivizedCounter = Settings.GetIncentivizedAdCounter();
        }

        static int NextCoinReward(int currentReward)
        {
            // Mathf.Max(..) is just to ensure the value is >= 20

            const int maxStep = 5;
            const int minStep = 2;
            // The reward drops by 2 to 4 for each video (the maximum of Random.Range is excluded)
            // and never goes below MinRewardCoin. With the constants at 20, it always stays 20.
            return Mathf.Max(currentReward - UnityEngine.Random.Range(minStep, maxStep), MinRewardCoin);
        }

        public static void ShowBanner()
        {
            // bannerShown blocks a second show call; DestroyBanner clears it so the banner can be
            // shown again.
            if (!bannerShown)
            {
                bannerShown = true;
                HZBannerAd.ShowWithOptions(new HZBannerShowOptions() {Position = HZBannerShowOptions.POSITION_BOTTOM});
            }
        }

        public static void SetBannerVisibility(bool visible)
        {
            // This does nothing before ShowBanner has run or after DestroyBanner.
            if (!bannerShown) return;
            if (visible)
            {
                HZBannerAd.ShowWithOptions(new HZBannerShowOptions() {Position = HZBannerShowOptions.POSITION_BOTTOM});
            }
            else
            {
                HZBannerAd.Hide();
            }
        }

        public static void DestroyBanner()
        {
            HZBannerAd.Destroy();
            bannerShown = false;
        }

        public static void CountAndShowInterstitial()
        {
            // The counter is stored before the check, so it keeps growing when no ad is loaded.
            // For example, count 6 with nothing available means the next chance is at 12.
            interstitialCounter++;
            Settings.SetInterstitialAdCounter(interstitialCounter);
            
            if (interstitialCounter % InterstitialFrequency == 0 && HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.Show();
                // The next ad is fetched straight away because automatic fetching is off.
                HZInterstitialAd.Fetch();
            }
        }

        public static void IncreaseIncentivizedCounter()
        {
            incentivizedCounter++;
            Settings.SetIncentivizedAdCounter(incentivizedCounter);
        }

        public static void ResetInterstitialCounter()
        {
            interstitialCounter = 0;
            Settings.SetInterstitialAdCounter(interstitialCounter);
        }

        static void LoadIncentivized()
        {
            HZIncentivizedAd.Fetch();
        }

        public static void ShowIncentivized()
        {
            if (HZIncentivizedAd.IsAvailable())
            {
                HZIncentivizedAd.Show();
                HZIncentivizedAd.Fetch();
                // This marks the current count as used, so the next offer waits until the counter
                // reaches the next multiple of five.
                consumedIncentivized = incentivizedCounter;
                // Watching a video restarts the interstitial cadence, so the next interstitial
                // needs another six counts.
                ResetInterstitialCounter();
            }
        }

        public static bool IsIncentivizedAvailable()
        {
            // Example: at count 10 with nothing consumed, this is true if a video is loaded. After
            // a show at 10, it stays false until the count reaches 15.
            return HZIncentivizedAd.IsAvailable()
                   && (incentivizedCounter%IncentivizedFrequency == 0)
                   && consumedIncentivized != incentivizedCounter;
        }

        static void BannerAdDisplayListener(string state, string tag)
        {
        }

        static void InterstitialDisplayListener(string adState, string adTag)
        {
            // Each check is a separate exact string match, so an unrecognized state triggers
            // nothing.
            if (adState.Equals("audio_starting"))
            {
                EventManager.TriggerEvent("AD_AUDIO_START", null);
            }
            if (adState.Equals("audio_finished"))
            {
                EventManager.TriggerEvent("AD_AUDIO_FINISH", null);
            }
            if (adState.Equals("hide"))
            {
                EventManager.TriggerEvent("INTERSTITIAL_AD_HIDE", null);
            }
            if (adState.Equals("dismiss"))
            {
                EventManager.TriggerEvent("INTERSTITIAL_AD_DISMISS", null);
            }
        }

        static void IncentivizedDisplayListener(string adState, string adTag)
        {
            // Rewarded videos reuse the interstitial handler for the audio, hide and dismiss
            // events, then handle their own result states.
            InterstitialDisplayListener(adState, adTag);
            if (adState.Equals("incentivized_result_complete"))
            {
                //Give reward
                int rewardCoin = Settings.CurrentVideoReward;
                // The reward is read before NextCoinReward replaces it, so the event reports the
                // amount actually added.
                Settings.AddCoin(rewardCoin);
                CoinRewardedEventParams parameters = new CoinRewardedEventParams();
                // This is the coin balance after AddCoin has run.
                parameters.newCoin = Settings.GetCoin();
                parameters.rewardedCoin = rewardCoin;
                EventManager.TriggerEvent("ON_COIN_REWARDED", parameters);
                //Set new reward value
                Settings.CurrentVideoReward = NextCoinReward(rewardCoin);
            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
                EventManager.TriggerEvent("INCENTIVIZED_FAILED", null);
            }
        }

        static IEnumerator Test()
        {
            yield return new WaitForSeconds(2.0f);
            EventManager.TriggerEvent("INCENTIVIZED_FAILED", null);
            yield break;
        }
    }
}

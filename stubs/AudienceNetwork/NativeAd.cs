// Stand-in (ads) for the Audience Network native ad: only what NativeAdBridgeImpressionListenerProxy uses.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class NativeAd
    {
        public Action NativeAdWillLogImpression;

        /// <summary>The stand-in has one thread, so the action runs at once.</summary>
        public void executeOnMainThread(Action action) { Debug.Log("ads: NativeAd.executeOnMainThread()"); action(); }
    }
}

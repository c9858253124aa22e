using UnityEngine;

namespace AudienceNetwork {
    /// <summary>
    /// Stands in for the Java ImpressionListener; method names must match that interface's exactly.
    /// </summary>
    internal class NativeAdBridgeImpressionListenerProxy : AndroidJavaProxy {

        private NativeAd nativeAd;
        private AndroidJavaObject bridgedNativeAd;

        /// <summary>
        /// Initializes a new instance of the NativeAdBridgeImpressionListenerProxy class.
        /// </summary>
        public NativeAdBridgeImpressionListenerProxy(NativeAd nativeAd, AndroidJavaObject bridgedNativeAd)
            : base("com.facebook.ads.ImpressionListener") {
            this.nativeAd = nativeAd;
            this.bridgedNativeAd = bridgedNativeAd;
        }

        // Gets called when the ad impression (user expose to the ad content) is being logged.
        private void onLoggingImpression(AndroidJavaObject ad) {
        // Java calls this on its own thread; the handler is moved to Unity's main thread and
        // null-checked there.
        nativeAd.executeOnMainThread(() => {
            if (nativeAd.NativeAdWillLogImpression != null) {
            nativeAd.NativeAdWillLogImpression();
            }
        });
        }
    }
}

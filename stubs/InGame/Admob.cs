// Stands for the Admob Unity plugin's admob.Admob (outside code): serves a blank ad that loads on a later frame and,
// when shown, plays to its end and closes, reported through the event handlers with AdmobEvent's names.
using UnityEngine;

namespace admob {
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class Admob : IAdmobListener {
        private static Admob instance;
        private static StandIn.AdSlot interstitial => StandIn.Android.Slot("admob.interstitial");
        private static StandIn.AdSlot rewarded => StandIn.Android.Slot("admob.rewardedVideo");

        public event AdmobEventHandler bannerEventHandler;
        public event AdmobEventHandler interstitialEventHandler;
        public event AdmobEventHandler rewardedVideoEventHandler;
        public event AdmobEventHandler nativeBannerEventHandler;

        public static Admob Instance() {
            if (instance == null)
                instance = new Admob();
            return instance;
        }

        /// <summary>
        /// initSDK and initAdmob only log their ids.
        /// </summary>
        public void initSDK(string appId) {
            Debug.Log("Admob initSDK " + appId);
        }

        public void initAdmob(string bannerId, string interstitialId) {
            Debug.Log("Admob initAdmob " + bannerId + " " + interstitialId);
        }

        public void loadInterstitial() {
            interstitial.Load(ok => onAdmobEvent("interstitial", ok ? AdmobEvent.onAdLoaded : AdmobEvent.onAdFailedToLoad, ""));
        }

        public bool isInterstitialReady() {
            return interstitial.Ready;
        }

        /// <summary>
        /// Opened and closed are raised together on one later frame, with no time between them for
        /// the ad to be on screen.
        /// </summary>
        public void showInterstitial() {
            interstitial.Show(() => {
                onAdmobEvent("interstitial", AdmobEvent.onAdOpened, "");
                onAdmobEvent("interstitial", AdmobEvent.onAdClosed, "");
            });
        }

        public void loadRewardedVideo(string id) {
            rewarded.Load(ok => onAdmobEvent("rewardedVideo", ok ? AdmobEvent.onAdLoaded : AdmobEvent.onAdFailedToLoad, ""));
        }

        public bool isRewardedVideoReady() {
            return rewarded.Ready;
        }

        public void showRewardedVideo() {
            rewarded.Show(() => {
                onAdmobEvent("rewardedVideo", AdmobEvent.onAdOpened, "");
                onAdmobEvent("rewardedVideo", AdmobEvent.onRewardedVideoStarted, "");
                onAdmobEvent("rewardedVideo", AdmobEvent.onRewardedVideoCompleted, "");
                onAdmobEvent("rewardedVideo", AdmobEvent.onRewarded, "");
                onAdmobEvent("rewardedVideo", AdmobEvent.onAdClosed, "");
            });
        }

        /// <summary>
        /// Banner calls only log; no banner is shown and bannerEventHandler is never raised by
        /// them.
        /// </summary>
        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName) {
            Debug.Log("Admob banner " + instanceName + " " + size.Width + "x" + size.Height + " at " + position);
        }

        public void removeBanner(string instanceName) {
            Debug.Log("Admob remove banner " + instanceName);
        }

        public void showNativeBannerRelative(AdSize size, int position, int marginY, string nativeId, string instanceName) {
            Debug.Log("Admob native banner " + instanceName + " " + size.Width + "x" + size.Height + " at " + position);
        }

        public void removeNativeBanner(string instanceName) {
            Debug.Log("Admob remove native banner " + instanceName);
        }

        public void onAdmobEvent(string adtype, string eventName, string paramString) {
            AdmobEventHandler handler = adtype == "banner" ? bannerEventHandler
                : adtype == "interstitial" ? interstitialEventHandler
                : adtype == "rewardedVideo" ? rewardedVideoEventHandler
                : nativeBannerEventHandler;
            handler?.Invoke(eventName, paramString);
        }
    }
}

/*
 * Android rewarded-video implementation that bridges Unity to the Java ad SDK through
 * AndroidJavaObject calls. LoadRequest builds a Java request from the Request fields and asks the
 * SDK's shared ad object to load it. PlayAd checks readiness and shows that same request on the
 * current Unity activity. The SDK reports progress through EventListener, a Java proxy whose
 * methods forward to delegates held in static fields, so listeners set on any instance are shared
 * by all instances.
 */
using UnityEngine;

namespace Wind.Advertisements.Android {
    public sealed class RewardVideoAd : WindRewardVideoAdvertisement {
        private readonly Request request;
        /// <summary>
        /// Static, so one delegate per event serves every RewardVideoAd. A null delegate means the
        /// event is dropped by the ?. invocations.
        /// </summary>
        private static WindRewardVideoAdvertisement.OnAdServerDidSuccess_Delegate onAdServerDidSuccessCallback;
        private static WindRewardVideoAdvertisement.OnAdServerDidFail_Delegate onAdServerDidFailCallback;
        private static WindRewardVideoAdvertisement.OnAdLoadSuccess_Delegate onAdLoadSuccessCallback;
        private static WindRewardVideoAdvertisement.OnAdPlay_Delegate onAdPlayCallback;
        private static WindRewardVideoAdvertisement.OnAdClicked_Delegate onAdClickedCallback;
        private static WindRewardVideoAdvertisement.OnAdClosed_Delegate onAdClosedCallback;
        private static WindRewardVideoAdvertisement.OnAdLoadFailed_Delegate onAdLoadFailedCallback;
        private static WindRewardVideoAdvertisement.OnAdPlayFailed_Delegate onAdPlayFailedCallback;
        private static WindRewardVideoAdvertisement.OnAdVideoPlayEnd_Delegate onAdVideoPlayEndCallback;

        /// <summary>
        /// Set by LoadRequest and reused by PlayAd, so LoadRequest must run before PlayAd for show
        /// to receive the request.
        /// </summary>
        private AndroidJavaObject mJavaRequest;
        /// <summary>
        /// Cached per instance by getWindRewardedVideoAd and pointing at the SDK's shared object.
        /// </summary>
        private AndroidJavaObject mWindRewardedVideoAd;

        public RewardVideoAd(Request req) {
            this.request = req;
        }

        public override void LoadRequest() {
            Debug.Log("dll--LoadRequest");
            // Arguments map in order to the Java constructor, and the trailing null fills its
            // fourth parameter.
            mJavaRequest = new AndroidJavaObject(
                "com.sigmob.windad.rewardedVideo.WindVideoAdRequest",
                request.PlacementId, request.UserId, request.needReward, null);
            // The bool result of loadAd is discarded; the outcome arrives later through
            // EventListener callbacks.
            getWindRewardedVideoAd().Call<bool>("loadAd", mJavaRequest);
        }

        public override void PlayAd() {
            Debug.Log("dll--PlayAd");
            // Readiness is queried by placement id, not by the stored request object.
            if (Ready()) {
                var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                getWindRewardedVideoAd().Call<bool>("show", activity, mJavaRequest);
            } else {
                // When the ad is not ready, failure is reported at once through the same
                // play-failed delegate the SDK uses, with code 610003.
                string errorMsg = "激励视频未准备好";
                Error error = new Error(610003, errorMsg);
                onAdPlayFailedCallback?.Invoke(request.PlacementId, error);
            }
        }

        public override bool Ready() {
            Debug.Log("Ready");
			
            // Each call crosses into Java, and the first use also fetches the SDK object and
            // registers the listener.
            return getWindRewardedVideoAd().Call<bool>("isReady", request.PlacementId);
        }

        /// <summary>
        /// Each setter replaces the static delegate rather than adding to it, so only one handler
        /// per event is kept and the last setter wins.
        /// </summary>
        public override void SetAdClickedListener(WindRewardVideoAdvertisement.OnAdClicked_Delegate callback) {
            RewardVideoAd.onAdClickedCallback = callback;
        }

        public override void SetAdClosedListener(WindRewardVideoAdvertisement.OnAdClosed_Delegate callback) {
            RewardVideoAd.onAdClosedCallback = callback;
        }

        public override void SetAdVideoPlayEndListener(WindRewardVideoAdvertisement.OnAdVideoPlayEnd_Delegate callback) {
            RewardVideoAd.onAdVideoPlayEndCallback = callback;
        }

        public override void SetAdLoadFailedListener(WindRewardVideoAdvertisement.OnAdLoadFailed_Delegate callback) {
            RewardVideoAd.onAdLoadFailedCallback = callback;
        }

        public override void SetAdLoadSuccessListener(WindRewardVideoAdvertisement.OnAdLoadSuccess_Delegate callback) {
            RewardVideoAd.onAdLoadSuccessCallback = callback;
        }

        public override void SetAdPlayFailedListener(WindRewardVideoAdvertisement.OnAdPlayFailed_Delegate callback) {
            RewardVideoAd.onAdPlayFailedCallback = callback;
        }

        public override void SetAdPlayListener(WindRewardVideoAdvertisement.OnAdPlay_Delegate callback) {
            RewardVideoAd.onAdPlayCallback = callback;
        }

        public override void SetAdServerDidFailListener(WindRewardVideoAdvertisement.OnAdServerDidFail_Delegate callback) {
            RewardVideoAd.onAdServerDidFailCallback = callback;
        }

        public override void SetAdServerDidSuccessListener(
            WindRewardVideoAdvertisement.OnAdServerDidSuccess_Delegate callback) {
            RewardVideoAd.onAdServerDidSuccessCallback = callback;
        }

        /// <summary>
        /// The first call fetches the SDK object via sharedInstance and registers a new
        /// EventListener on it; later calls return the cached object. Because the forwarded
        /// delegates are static, any registered listener reaches the same handlers.
        /// </summary>
        private AndroidJavaObject getWindRewardedVideoAd() {
            if (mWindRewardedVideoAd == null) {
                var cls_WindRewardedVideoAd =
                    new AndroidJavaClass("com.sigmob.windad.rewardedVideo.WindRewardedVideoAd");
                mWindRewardedVideoAd = cls_WindRewardedVideoAd.CallStatic<AndroidJavaObject>("sharedInstance");
                mWindRewardedVideoAd.Call("setWindRewardedVideoAdListener", new RewardVideoAd.EventListener());
            }

            return mWindRewardedVideoAd;
        }

        //callback
        class EventListener : AndroidJavaProxy {
            /// <summary>
            /// Names the Java listener interface this proxy implements. Unity routes each Java
            /// interface call to the C# method with the same name and parameters, which is why
            /// these private methods are still invoked.
            /// </summary>
            public EventListener() : base("com.sigmob.windad.rewardedVideo.WindRewardedVideoAdListener") {
            }

            /// <summary>
            /// Answers Java hashCode calls on the proxy with the C# object hash.
            /// </summary>
            private int hashCode() {
                return this.GetHashCode();
            }

            private void onVideoAdLoadSuccess(string placementId) {
                Debug.Log("dll--onVideoAdLoadSuccess " + placementId);
                onAdLoadSuccessCallback?.Invoke(placementId);
            }

            /// <summary>
            /// Preload results map to the ServerDidSuccess and ServerDidFail delegates, not to the
            /// load delegates.
            /// </summary>
            private void onVideoAdPreLoadSuccess(string placementId) {
                Debug.Log("dll--onVideoAdPreLoadSuccess " + placementId);
                onAdServerDidSuccessCallback?.Invoke(placementId);
            }

            private void onVideoAdPreLoadFail(string placementId) {
                Debug.Log("dll--onVideoAdPreLoadFail " + placementId);
                onAdServerDidFailCallback?.Invoke(placementId);
            }

            private void onVideoAdPlayStart(string placementId) {
                Debug.Log("dll--onVideoAdPlayStart " + placementId);
                onAdPlayCallback?.Invoke(placementId);
            }

            private void onVideoAdPlayEnd(string placementId) {
                Debug.Log("dll--onVideoAdPlayEnd " + placementId);
                onAdVideoPlayEndCallback?.Invoke(placementId);
            }

            private void onVideoAdClicked(string placementId) {
                Debug.Log("dll--onVideoAdClicked " + placementId);
                onAdClickedCallback?.Invoke(placementId);
            }

            /// <summary>
            /// Converts the Java reward info to RewardInfo by calling isComplete, so
            /// IsCompletedView carries that flag.
            /// </summary>
            private void onVideoAdClosed(AndroidJavaObject windRewardInfo, string placementId) {
                Debug.Log("dll--onVideoAdClosed " + windRewardInfo + placementId);
                RewardInfo info = new RewardInfo(windRewardInfo.Call<bool>("isComplete"));
                onAdClosedCallback?.Invoke(placementId, info);
            }

            /// <summary>
            /// Builds an Error whose message is the Java error's toString text and whose code comes
            /// from getErrorCode. onVideoAdPlayError does the same for the play-failed delegate.
            /// </summary>
            private void onVideoAdLoadError(AndroidJavaObject windAdError, string placementId) {
                string errorMsg = windAdError.Call<string>("toString");
                int errorCode = windAdError.Call<int>("getErrorCode");
                Debug.Log("dll--onVideoAdLoadError " + errorMsg + ": code" + errorCode + " :" + placementId);
                Error error = new Error(errorCode, errorMsg);
                onAdLoadFailedCallback?.Invoke(placementId, error);
            }

            private void onVideoAdPlayError(AndroidJavaObject windAdError, string placementId) {
                string errorMsg = windAdError.Call<string>("toString");
                int errorCode = windAdError.Call<int>("getErrorCode");
                Debug.Log("dll--onVideoAdPlayError " + errorMsg + ": code" + errorCode + " :" + placementId);
                Error error = new Error(errorCode, errorMsg);
                onAdPlayFailedCallback?.Invoke(placementId, error);
            }
        }
    }
}

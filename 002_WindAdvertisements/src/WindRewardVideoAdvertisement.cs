/*
 * Public rewarded-video API. Callers build an instance for a Request, register event handlers
 * through the setters, then call LoadRequest, check Ready and call PlayAd. Each delegate type
 * matches one SDK event and carries the placement id, plus an Error or RewardInfo where the event
 * has one.
 */
namespace Wind.Advertisements {
    public abstract class WindRewardVideoAdvertisement {
        public delegate void OnAdServerDidSuccess_Delegate(string placementId);

        public delegate void OnAdServerDidFail_Delegate(string placementId);

        public delegate void OnAdLoadSuccess_Delegate(string placementId);

        public delegate void OnAdPlay_Delegate(string placementId);

        public delegate void OnAdClicked_Delegate(string placementId);

        public delegate void OnAdClosed_Delegate(string placementId, RewardInfo info);

        public delegate void OnAdLoadFailed_Delegate(string placementId, Error error);

        public delegate void OnAdPlayFailed_Delegate(string placementId, Error error);

        public delegate void OnAdVideoPlayEnd_Delegate(string placementId);

        /// <summary>
        /// Holds the most recently built instance, which each Builder call on Android replaces.
        /// </summary>
        private static WindRewardVideoAdvertisement advertisement;

        public abstract void SetAdServerDidSuccessListener(OnAdServerDidSuccess_Delegate callback);

        public abstract void SetAdServerDidFailListener(OnAdServerDidFail_Delegate callback);

        public abstract void SetAdLoadSuccessListener(OnAdLoadSuccess_Delegate callback);

        public abstract void SetAdPlayListener(OnAdPlay_Delegate callback);

        public abstract void SetAdClickedListener(OnAdClicked_Delegate callback);
        public abstract void SetAdClosedListener(OnAdClosed_Delegate callback);
        public abstract void SetAdLoadFailedListener(OnAdLoadFailed_Delegate callback);
        public abstract void SetAdPlayFailedListener(OnAdPlayFailed_Delegate callback);
        public abstract void SetAdVideoPlayEndListener(OnAdVideoPlayEnd_Delegate callback);

        /// <summary>
        /// In RewardVideoAd, LoadRequest must come before PlayAd, since show uses the request built
        /// there.
        /// </summary>
        public abstract void LoadRequest();
        public abstract void PlayAd();
        public abstract bool Ready();

        /// <summary>
        /// Only Android creates an instance. On other platforms nothing is assigned, so the result
        /// is the previously built instance, or null if none was built.
        /// </summary>
        public static WindRewardVideoAdvertisement Builder(Request req) {
            switch (UnityEngine.Application.platform) {
                case UnityEngine.RuntimePlatform.Android:
                    UnityEngine.Debug.Log("dll -- new Wind.Advertisements.Android.RewardVideoAd();");
                    advertisement = new Wind.Advertisements.Android.RewardVideoAd(req);
                    break;
            }

            return advertisement;
        }
    }
}

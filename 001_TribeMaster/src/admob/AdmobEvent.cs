namespace admob
{
	/// <summary>
	/// Event names are compared with == against these strings in the handlers. Changing a value
	/// means no handler will match that event.
	/// </summary>
	public class AdmobEvent
	{
		/// Called when an ad is received.
		public static readonly string onAdLoaded = "onAdLoaded";
		
		/// Called when an ad request failed. The string parameter contains error reason.
		public static readonly string onAdFailedToLoad = "onAdFailedToLoad";
		
		/// Called when an Ad is opened.
		public static readonly string onAdOpened = "onAdOpened";
		
		public static readonly string adViewWillDismissScreen = "adViewWillDismissScreen";
		
		/// Called when an Ad is closed.
		public static readonly string onAdClosed = "onAdClosed";
		
		/// Called when the interstitial ad is about to head into a 2nd fullscreen app.
		public static readonly string onAdLeftApplication = "onAdLeftApplication";


		/// <summary>
		/// The rewarded-video handler acts only on onRewarded and onAdClosed. The other names here
		/// are only logged.
		/// </summary>
		public static readonly string onRewardedVideoStarted = "onRewardedVideoStarted";
		
		public static readonly string onRewardedVideoCompleted = "onRewardedVideoCompleted";

		public static readonly string onRewarded = "onRewarded";

	}
}

  /*
   * Abstract contract for splash ads. Subclasses hold placementId, userId and fetchDelay and
   * register handlers through protected setters. Callers only see the two loadAdAndShow overloads,
   * one of which adds a title and description.
   */
  namespace Wind.Advertisements{

    public abstract class WindSplashAdvertisement{
		/// <summary>
		/// The success and failure delegates receive the splash ad itself; the others receive only
		/// the placement id.
		/// </summary>
		protected delegate void OnSplashAdSuccessPresentScreen (WindSplashAdvertisement splashAd);
		protected delegate void OnSplashAdFailToPresent (WindSplashAdvertisement splashAd, Error error);
		protected delegate void OnSplashAdClicked (string placementId);
		protected delegate void OnSplashAdWillClosed (string placementId);
		protected delegate void OnSplashAdClosed (string placementId);
		
		protected string placementId;
		
		protected string userId;
		
		protected int fetchDelay;

		
		protected abstract void SetOnSplashAdSuccessPresentScreenListener (OnSplashAdSuccessPresentScreen listener);
		protected abstract void SetOnSplashAdFailToPresentListener (OnSplashAdFailToPresent listener);
		protected abstract void SetOnSplashAdClickedListener (OnSplashAdClicked listener);
		protected abstract void SetOnSplashAdWillClosedListener (OnSplashAdWillClosed listener);
		protected abstract void SetOnSplashAdClosedListener (OnSplashAdClosed listener);
		
		public abstract void loadAdAndShow();
		public abstract void loadAdAndShow(string title,string desc);
    }
}

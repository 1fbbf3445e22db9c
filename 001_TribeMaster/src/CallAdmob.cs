/*
 * Wraps the AdMob plugin behind the CallAdvert interface. Init subscribes to the plugin's banner,
 * interstitial, rewarded and native events, starts the SDK, and preloads one interstitial and one
 * rewarded video. Banner show calls pass the plugin a size, position and name. Full-screen show
 * calls store the caller's callback before playing. The event handlers turn close and reward
 * events into DoCallback results, then reload the ad just closed so the next Can or Show check has
 * something ready.
 */
using UnityEngine;
using admob;

///////////////////////////////////////////////////////////////////////////
// CallAdmob
///////////////////////////////////////////////////////////////////////////
public class CallAdmob : CallAdvert
{
	///////////////////////////////////////////////////////////////////////////
	private Admob _ad;
	private string _app_id = string.Empty;
	private string _banner_id = string.Empty;
	private string _insert_id = string.Empty;
	private string _reward_id = string.Empty;
	private string _native_id = string.Empty;

	//---------------------------------------------------------------------
	// 初期化
	public override void Init(string name)
	{
		base.Init(name);

		_app_id = "YOUR_ADMOB_APP_ID";
		_banner_id = "YOUR_ADMOB_BANNER_ID";
		_insert_id = "YOUR_ADMOB_INTERSTITIAL_ID";
		_reward_id = "YOUR_ADMOB_REWARD_ID";
		_native_id = "YOUR_ADMOB_REWARD_ID";
		///////////////////////////////////////////////////////////////////////////
		_ad = Admob.Instance ();

		// Handlers are attached before any init or load call, so events raised by the first loads
		// reach this object.
		_ad.bannerEventHandler += onBannerEvent;
		_ad.interstitialEventHandler += onInsertEvent;
		_ad.rewardedVideoEventHandler += onRewardEvent;
		_ad.nativeBannerEventHandler += onNativeEvent;

		_ad.initSDK (_app_id);
		// Banner and interstitial IDs are fixed here at init; the rewarded ID is passed with each
		// load and the native ID with each show.
		_ad.initAdmob (_banner_id, _insert_id);

		_ad.loadInterstitial ();
		_ad.loadRewardedVideo (_reward_id);
	}

	//---------------------------------------------------------------------
	// 非表示
	public override void HideBanner(string name = "Banner")
	{
		// Removal goes by name, so a banner shown under a custom name must be hidden with that
		// same name.
		_ad.removeBanner(name);
	}
	
	//---------------------------------------------------------------------
	// 非表示
	public override void HideNative(string name = "Native")
	{
		_ad.removeNativeBanner(name);
	}

	//---------------------------------------------------------------------
	// 表示
	public override bool ShowBanner(int width, int height, int pos, string name = "Banner")
	{
		_ad.showBannerRelative (new AdSize (width, height), pos, 0, name);
		return true;
	}
	
	//---------------------------------------------------------------------
	// 表示
	public override bool ShowNative(int width, int height, int pos, string name = "Native")
	{
		_ad.showNativeBannerRelative (new AdSize (width, height), pos, 0, _native_id, name);
		return true;
	}

	//---------------------------------------------------------------------
	// 取得できる
	public override bool CanInsert()
	{
		// If nothing is loaded, a load is started and readiness is read again; the result is true
		// only if the ad was already ready or is ready by that second check.
		if (_ad.isInterstitialReady () == false) {
			_ad.loadInterstitial ();
		}
		return _ad.isInterstitialReady ();
	}
	//---------------------------------------------------------------------
	// 取得できる
	public override bool CanReward()
	{
		if (_ad.isRewardedVideoReady () == false) {
			_ad.loadRewardedVideo (_reward_id);
		}
		return _ad.isRewardedVideoReady ();
	}

	//---------------------------------------------------------------------
	// 表示
	public override bool ShowInsert(AdCallback call)
	{
		if (_ad.isInterstitialReady ()) {
			// The callback is stored only when an ad actually shows; on false it is left as it
			// was, and this call reports nothing to the caller.
			_call = call;
			_ad.showInterstitial ();
			return true;
		}
			
		// 更新
		_ad.loadInterstitial ();

		return false;
	}
	
	//---------------------------------------------------------------------
	// 表示
	public override bool ShowReward(AdCallback call)
	{
		if (_ad.isRewardedVideoReady ()) {
			_call = call;
			_ad.showRewardedVideo ();
			return true;
		}
		
		// 更新
		_ad.loadRewardedVideo (_reward_id);

		return false;
	}
	
	//---------------------------------------------------------------------
	// コールバック
	private void onBannerEvent(string name,string msg)
	{
		Debug.Log("CallAdmob : onBannerEvent---"+name+" : "+msg);
	}

	//---------------------------------------------------------------------
	// コールバック
	private void onInsertEvent(string name,string msg)
	{
		Debug.Log("CallAdmob : onInsertEvent---"+name+" : "+msg);

		if(name == AdmobEvent.onAdFailedToLoad){
			
		}
		// Closing reports Insert and immediately loads the next interstitial.
		if(name == AdmobEvent.onAdClosed){
			DoCallback(AdvertType.Insert);
			_ad.loadInterstitial ();
		}

	}

	//---------------------------------------------------------------------
	// コールバック
	private void onRewardEvent(string name,string msg)
	{
		Debug.Log("CallAdmob : onRewardEvent---"+name+" : "+msg);

		if(name == AdmobEvent.onAdFailedToLoad){
			
		}
		// Whichever of onRewarded and onAdClosed arrives first reaches the caller, because
		// DoCallback clears the stored callback: a reward followed by a close gives Reward only,
		// and a close with no reward gives None.
		if(name == AdmobEvent.onAdClosed){
			DoCallback(AdvertType.None);
			_ad.loadRewardedVideo (_reward_id);
		}
		if(name == AdmobEvent.onRewarded){
			DoCallback(AdvertType.Reward);
		}
	}

	//---------------------------------------------------------------------
	// コールバック
	private void onNativeEvent(string name,string msg)
	{
		Debug.Log("CallAdmob : onNativeEvent---"+name+" : "+msg);

	}
}

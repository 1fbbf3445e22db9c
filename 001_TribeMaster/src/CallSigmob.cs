/*
 * Wraps the Wind advertisement SDK for rewarded video only; the banner, native and interstitial
 * members do nothing or return false, so callers see those kinds as unavailable. Init starts the
 * SDK with an app ID and key, builds one rewarded-video handler for a single placement, wires its
 * listeners to the private callbacks and starts the first load. ShowReward stores the caller's
 * callback and plays the ad. Play end reports Reward, and close reports None and reloads;
 * DoCallback ensures the caller hears only the first.
 */
using UnityEngine;
using Wind.Advertisements;
using Wind;

public class CallSigmob : CallAdvert {
	///////////////////////////////////////////////////////////////////////////
	private WindRewardVideoAdvertisement _reward_handler;
	private string _app_id = string.Empty;
	private string _app_key = string.Empty;
	private string _insert_id = string.Empty;
	private string _reward_id = string.Empty;

	//---------------------------------------------------------------------
	// 初期化
	public override void Init(string name)
	{
		base.Init(name);

		_app_id = "YOUR_SIGMOB_APP_ID";
		_app_key = "YOUR_SIGMOB_APP_KEY";
		_insert_id = "YOUR_SIGMOB_INTERSTITIAL_ID";
		_reward_id = "YOUR_SIGMOB_REWARD_ID";

		Advertisement.Init (_app_id, _app_key);

		// The request ties loads to this device through DeviceTool.UniqueCode and asks for a
		// rewarded result; this one handler, and so this one placement, serves every later load
		// and play.
		Wind.Advertisements.Request request = new Wind.Advertisements.Request();
		request.UserId = DeviceTool.UniqueCode();
		request.PlacementId = _reward_id;
		request.needReward = true;
		
		//create WindRewardVideoAdvertisement 
		_reward_handler = WindRewardVideoAdvertisement.Builder(request);
		
		// All listeners are set before the LoadRequest below, so events from that first load
		// already have a handler.
		_reward_handler.SetAdServerDidSuccessListener (OnAdServerDidSuccessCallback);        			
		_reward_handler.SetAdServerDidFailListener(OnAdServerDidFailsCallback);   				
		_reward_handler.SetAdLoadSuccessListener(OnAdLoadSuccessCallback); 
		_reward_handler.SetAdLoadFailedListener(OnAdErrorCallback); 	
		_reward_handler.SetAdPlayListener(OnAdPlayStartCallback);			
		_reward_handler.SetAdClickedListener(OnAdClickedCallback); 					
		_reward_handler.SetAdClosedListener(OnAdClosedCallback); 						
		_reward_handler.SetAdVideoPlayEndListener(OnAdPlayEndCallback); 				
		_reward_handler.SetAdPlayFailedListener(OnAdPlayErrorCallback); 

		_reward_handler.LoadRequest();    
	}
	
	//---------------------------------------------------------------------
	// 非表示
	public override void HideBanner(string name = "Banner")
	{
	}
	
	//---------------------------------------------------------------------
	// 非表示
	public override void HideNative(string name = "Native")
	{
	}
	
	//---------------------------------------------------------------------
	// 表示
	public override bool ShowBanner(int width, int height, int pos, string name = "Banner")
	{
		return false;
	}
	
	//---------------------------------------------------------------------
	// 表示
	public override bool ShowNative(int width, int height, int pos, string name = "Native")
	{
		return false;
	}
	
	//---------------------------------------------------------------------
	// 取得できる
	public override bool CanInsert()
	{
		return false;
	}
	//---------------------------------------------------------------------
	// 取得できる
	public override bool CanReward()
	{
		// If no ad is ready, a new load starts and readiness is read again; the result is true
		// only if an ad was already ready or is ready by the second check.
		if (_reward_handler.Ready () == false) {
			_reward_handler.LoadRequest ();
		}
		return _reward_handler.Ready ();
	}
	
	//---------------------------------------------------------------------
	// 表示
	public override bool ShowInsert(AdCallback call)
	{
		return false;
	}
	
	//---------------------------------------------------------------------
	// 表示
	public override bool ShowReward(AdCallback call)
	{
		if (_reward_handler.Ready ()) {
			// The callback is kept only when the ad really plays; when nothing is ready, a reload
			// starts and false tells the caller no result will come.
			_call = call;
			_reward_handler.PlayAd();
			return true;
		}
		
		// 更新
		_reward_handler.LoadRequest();

		return false;
	}

	//---------------------------------------------------------------------
	// コールバック
	[MonoPInvokeCallback(typeof(WindRewardVideoAdvertisement.OnAdServerDidSuccess_Delegate))]
	private void OnAdServerDidSuccessCallback(string  placementId){		
		Debug.Log("CallSigmob : OnAdServerDidSuccessCallback---"+placementId);
	}  

	//---------------------------------------------------------------------
	// コールバック
	[MonoPInvokeCallback(typeof(WindRewardVideoAdvertisement.OnAdServerDidFail_Delegate))]
	private void OnAdServerDidFailsCallback(string  placementId){
		Debug.Log("CallSigmob : OnAdServerDidSuccessCallback---"+placementId);	
	}  
	
	//---------------------------------------------------------------------
	// コールバック
	[MonoPInvokeCallback(typeof(WindRewardVideoAdvertisement.OnAdLoadSuccess_Delegate))]
	private void OnAdLoadSuccessCallback(string  placementId){    					
		Debug.Log("CallSigmob : OnAdServerDidSuccessCallback---"+placementId);
	} 
	
	//---------------------------------------------------------------------
	// コールバック
	[MonoPInvokeCallback(typeof(WindRewardVideoAdvertisement.OnAdPlay_Delegate))]
	private void OnAdPlayStartCallback(string  placementId){      						
		Debug.Log("CallSigmob : OnAdServerDidSuccessCallback---"+placementId);
	} 
	
	//---------------------------------------------------------------------
	// コールバック
	[MonoPInvokeCallback(typeof(WindRewardVideoAdvertisement.OnAdPlayFailed_Delegate))]
	private void OnAdPlayErrorCallback(string placementId,Error error){    			
		// A play failure is only logged; the stored callback stays pending until a later play end
		// or close.
		Debug.Log("CallSigmob : OnAdServerDidSuccessCallback---"+placementId);
	}
		
	//---------------------------------------------------------------------
	// コールバック
	[MonoPInvokeCallback(typeof( WindRewardVideoAdvertisement.OnAdVideoPlayEnd_Delegate))]
	private void OnAdPlayEndCallback(string placementId){   					
		// Reaching the end of the video counts as earning the reward; the callback is cleared
		// here, so the close that follows reaches no one.
		DoCallback(AdvertType.Reward);
		Debug.Log("CallSigmob : OnAdServerDidSuccessCallback---"+placementId);
	}

	//---------------------------------------------------------------------
	// コールバック
	delegate void OnAdClickedDelegate(string placementId);
	/// <summary>
	/// Like every listener here, this method carries the local MonoPInvokeCallback marker naming
	/// its delegate type, in this case the locally declared OnAdClickedDelegate. Mono and IL2CPP
	/// look for that attribute by name on methods called from native code.
	/// </summary>
	[MonoPInvokeCallback(typeof(OnAdClickedDelegate))]
	private void OnAdClickedCallback(string placementId){    					
		Debug.Log("CallSigmob : OnAdServerDidSuccessCallback---"+placementId);
	}
	
	//---------------------------------------------------------------------
	// コールバック
	[MonoPInvokeCallback(typeof(WindRewardVideoAdvertisement.OnAdClosed_Delegate))]
	private void OnAdClosedCallback(string placementId,RewardInfo info){    					
		// Reports None, which reaches the caller only if the video was closed before its end, then
		// loads the next ad.
		DoCallback(AdvertType.None);
		_reward_handler.LoadRequest();
		Debug.Log("CallSigmob : OnAdServerDidSuccessCallback---"+placementId+", info = "+info.ToString());
	}

	//---------------------------------------------------------------------
	// コールバック
	[MonoPInvokeCallback(typeof(WindRewardVideoAdvertisement.OnAdLoadFailed_Delegate))]
	private void OnAdErrorCallback(string placementId,Error error)
	{    				
		Debug.Log("CallSigmob : OnAdServerDidSuccessCallback---"+placementId+", error = "+error.ToString());	
	}
}

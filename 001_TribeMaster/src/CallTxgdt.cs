/*
 * Drives a Java-side ad implementation on the current Android activity. Every private helper looks
 * up UnityPlayer.currentActivity and calls one of its methods by name, so this works only in an
 * Android player whose activity defines those methods. Init hands the activity the ad IDs and
 * starts interstitial and rewarded loads. Results come back as strings into the public CPBack and
 * VideoBack methods, which map them onto DoCallback and reload the ad that closed.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////
// CallTxgdt
///////////////////////////////////////////////////////////////////////////
public class CallTxgdt : CallAdvert
{
	//---------------------------------------------------------------------
	// 初期化
	public override void Init(string name)
	{
		base.Init(name);

		initSDK ();
		loadInsert ();
		loadReward ();
	}

	//---------------------------------------------------------------------
	// 非表示
	public override void HideBanner(string name = "Banner")
	{
		hideBanner (name);
	}

	//---------------------------------------------------------------------
	public override void HideNative(string name = "Native")
	{
	}

	//---------------------------------------------------------------------
	public override bool ShowBanner(int width, int height, int pos, string name = "Banner")
	{
		// Width, height, position and name are not passed on; the activity shows its own banner,
		// and true is returned once the Java call returns.
		return showBanner (width,height,pos,name);
	}
	
	//---------------------------------------------------------------------
	public override bool ShowNative(int width, int height, int pos, string name = "Native")
	{
		return false;
	}

	//---------------------------------------------------------------------
	// 取得できる
	public override bool CanInsert()
	{
		// A load starts when nothing is ready, then readiness is read again, so true means the ad
		// was ready already or became ready by that second Java call.
		if (isInsertReady () == false) {
			loadInsert ();
		}
		return isInsertReady ();
	}
	//---------------------------------------------------------------------
	// 取得できる
	public override bool CanReward()
	{
		if (isRewardReady () == false) {
			loadReward ();
		}
		return isRewardReady ();
	}

	//---------------------------------------------------------------------
	// 表示
	public override bool ShowInsert(AdCallback call)
	{
		if (isInsertReady ()) {
			// The callback is stored only when the ad is shown; on false a reload has started and
			// no result will be reported.
			_call = call;
			showInsert ();
			return true;
		}
			
		// 更新
		loadInsert ();

		return false;
	}
	
	//---------------------------------------------------------------------
	// 表示
	public override bool ShowReward(AdCallback call)
	{
		if (isRewardReady ()) {
			_call = call;
			showReward ();
			return true;
		}
		
		// 更新
		loadReward ();
		return false;
	}
	
	//---------------------------------------------------------------------
	// コールバック
	public void CPBack(string str){
		// Interstitial result string: only "ADClosed" is acted on, reporting Insert and loading
		// the next ad; other strings are only logged.
		Debug.Log ("CallGDT : CPBack---" + str);

		if (str == "ADClosed") {
			DoCallback(AdvertType.Insert);
			loadInsert ();
		}
	}

	//---------------------------------------------------------------------
	// コールバック
	public void VideoBack(string str){
		Debug.Log ("CallGDT : VideoBack---" + str);

		// "onReward" reports Reward and clears the callback, so a later "onADClose" reports
		// nothing and only reloads; a close without a reward reports None.
		if (str == "onReward") {
			DoCallback(AdvertType.Reward);
		}else if (str == "onADClose") {
			DoCallback(AdvertType.None);
			loadReward();
		}
	}

	//---------------------------------------------------------------------
	private void initSDK(){
		string BannerId = "YOUR_GDT_BANNER_ID";
		string InsertId = "YOUR_GDT_INTERSTITIAL_ID";
		string RewardId = "YOUR_GDT_REWARD_ID";
		string NativeId = "YOUR_GDT_NATIVE_ID";

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The activity's InitGDT takes five values by position: the banner, interstitial and
		// reward IDs, an empty string in the fourth slot, then the native ID.
		jo.Call("InitGDT",new object[]{BannerId,InsertId,RewardId,string.Empty,NativeId});
	}

	//---------------------------------------------------------------------
	private void hideBanner(string name){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("hideBannerAd");
	}
	
	//---------------------------------------------------------------------
	private bool showBanner(int width, int height, int pos, string name){
		bool isRet = false;
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("showBannerAd");
		isRet = true;
		return isRet;
	}

	//---------------------------------------------------------------------
	private bool isInsertReady(){
		bool isRet = false;
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		isRet = jo.Call<bool>("GetHaveCP");
		return isRet;
	}

	//---------------------------------------------------------------------
	private void loadInsert(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		jo.Call("LoadCP");
	}

	//---------------------------------------------------------------------
	private void showInsert(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		// The GameObject name passed here and in loadReward is the only identifier of this
		// component that the activity receives.
		jo.Call("ShowCP",new object[]{gameObject.name});
	}

	//---------------------------------------------------------------------
	private bool isRewardReady(){
		bool isRet = false;
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		// IsShowVideo answers with an int, and only 1 counts as ready; 0 or any other value gives
		// false.
		int nRet = jo.Call<int>("IsShowVideo");

		if (nRet == 1) {
			isRet = true;
		}
		return isRet;
	}

	//---------------------------------------------------------------------
	private void loadReward(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		jo.Call("LoadVideoAD",new object[]{gameObject.name});
	}
	
	//---------------------------------------------------------------------
	private void showReward(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		jo.Call("ShowVideoAD");
	}
}

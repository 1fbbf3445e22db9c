/*
 * Static entry point that lazily creates the platform implementation on first use and forwards
 * Init and SetDebugEnable to it. Both calls share the single instance kept in _ads.
 */
using Wind.Advertisements.Android;
using UnityEngine;

namespace Wind.Advertisements
{
	public static class Advertisement
	{
		static WindAdsInterface _ads;

		public static void SetDebugEnable(bool enable)
		{
			if(_ads==null) _ads=createAds();
			
			if(_ads==null){
				Debug.Log("未找到对应平台实例："+Application.platform);
				return;
			}
			
			_ads.SetDebugEnable(enable);
		}
		
		public static void Init(string appId, string apiKey)
		{
			Debug.Log("dll -- init");
			if(_ads==null) _ads=createAds();
			
			if(_ads==null){
				Debug.Log("未找到对应平台实例："+Application.platform);
				return;
			}
			
			_ads.Init (appId, apiKey);
		}


		/// <summary>
		/// Only Android yields an instance. Elsewhere it returns null, so callers log and return,
		/// and creation is retried on every call.
		/// </summary>
		static WindAdsInterface createAds()
		{
			WindAdsInterface ads = null;

			switch (Application.platform) {
			case RuntimePlatform.Android:
				Debug.Log ("dll -- new Wind.Advertisements.Android.WindAds();");
				ads = new Wind.Advertisements.Android.WindAds ();
				break;
			}

			return ads;
		}
	}
}

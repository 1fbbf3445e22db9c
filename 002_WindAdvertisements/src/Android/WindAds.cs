/*
 * Android side of WindAdsInterface. Init fetches the Unity activity and the SDK singleton once
 * into static fields, then starts the SDK with the Application and options built from appId and
 * apiKey.
 */
using UnityEngine;

namespace Wind.Advertisements.Android {
    public sealed class WindAds : WindAdsInterface {
        static AndroidJavaObject mSDK;

        static AndroidJavaObject mUnityActivity;
    
        public void Init(string appId, string apiKey) {
            Debug.Log("Android init");
            if(mSDK==null){
                AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                mUnityActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                mSDK = new AndroidJavaClass("com.sigmob.windad.WindAds").CallStatic<AndroidJavaObject>("sharedAds");
            }
            AndroidJavaObject appObj = mUnityActivity.Call<AndroidJavaObject>("getApplication");
            AndroidJavaObject optionObject = new AndroidJavaObject("com.sigmob.windad.WindAdOptions",appId,apiKey);
            // Runs on every Init call, so startWithOptions is called again with new options each
            // time; its bool result is discarded.
            mSDK.Call<bool>("startWithOptions",appObj,optionObject);
        }

        public void SetDebugEnable(bool enable){
            // Before the first Init, mSDK is null and this does nothing, so debug mode must be set
            // after Init.
            if(mSDK!=null){
                mSDK.Call("setDebugEnable", enable);
            }
        }
    }
}

/*
 * Sends analytics events through the Umeng SDK from a single scene object. Awake publishes the
 * component as the static Instance, which stays null until then and points at the last one
 * awakened. Start initialises analytics with the app key and channel. Each public method sends one
 * named event with its integer argument as the string label.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////
// CallUmeng
///////////////////////////////////////////////////////////////////////////
public class CallUmeng : MonoBehaviour
{
	///////////////////////////////////////////////////////////////////////////
	public static CallUmeng Instance;

	//---------------------------------------------------------------------
	void Awake(){
		Instance = this;
	}

	//---------------------------------------------------------------------
	// 初期化
	void Start(){
		Umeng.Analytics.StartWithAppKeyAndChannelId(
			"YOUR_UMENG_APP_KEY",
			"ADR_HYKB"
			);
	}

	//---------------------------------------------------------------------
	// イベント送信
	public void AdClick(int type){
		// The number is sent as its decimal text, so 3 arrives as the label "3".
		Umeng.Analytics.Event("AdClick",type.ToString());
	}

	//---------------------------------------------------------------------
	// イベント送信
	public void AdGain(int type){
		Umeng.Analytics.Event("AdGain",type.ToString());
	}

	//---------------------------------------------------------------------
	// イベント送信
	public void AdShow(int type){
		Umeng.Analytics.Event("AdShow",type.ToString());
	}

	//---------------------------------------------------------------------
	// イベント送信
	public void RcClick(int game){
		Umeng.Analytics.Event("RcClick",game.ToString());
	}

	//---------------------------------------------------------------------
	// イベント送信
	public void RcShow(int game){
		Umeng.Analytics.Event("RcShow",game.ToString());
	}
}

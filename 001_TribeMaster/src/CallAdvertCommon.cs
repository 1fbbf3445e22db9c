/*
 * Defines the result codes and the abstract base that each ad network wrapper derives from.
 * Callers Init a wrapper with a name, ask CanInsert or CanReward, then call ShowInsert or
 * ShowReward with an AdCallback. The subclass keeps that callback in _call until its SDK reports
 * an outcome through DoCallback.
 */
using UnityEngine;


// 広告種別
public enum AdvertType{
	/// <summary>
	/// Values passed back through AdCallback, keys of advert_kind. None means closed without reward,
	/// FAIL that no ad could be shown, Insert an interstitial closed, Reward a rewarded video earned its reward.
	/// </summary>
	None	= 0,
	FAIL	= 1,
	Insert	= 3,
	Reward	= 4,
}

///////////////////////////////////////////////////////////////////////////
// CallAdvert
///////////////////////////////////////////////////////////////////////////
public abstract class CallAdvert : MonoBehaviour
{
	///////////////////////////////////////////////////////////////////////////
	protected string _name;
	/// <summary>
	/// A single pending callback is shared by all ad kinds; a new show or SetCallback replaces
	/// whatever was waiting.
	/// </summary>
	protected AdCallback _call;

	//---------------------------------------------------------------------
	abstract public void HideBanner(string name = "Banner");
	abstract public void HideNative(string name = "Native");
	
	//---------------------------------------------------------------------
	abstract public bool ShowBanner (int width, int height, int pos, string name = "Banner");
	abstract public bool ShowNative (int width, int height, int pos, string name = "Native");

	//---------------------------------------------------------------------
	abstract public bool CanInsert();
	//---------------------------------------------------------------------
	abstract public bool CanReward();
	
	//---------------------------------------------------------------------
	abstract public bool ShowInsert (AdCallback call);
	//---------------------------------------------------------------------
	abstract public bool ShowReward (AdCallback call);

	//---------------------------------------------------------------------
	public virtual void Init (string name){
		_name = name;
		_call = null;
	}

	//---------------------------------------------------------------------
	public virtual void SetCallback(AdCallback call){
		_call = call;
	}
	
	//---------------------------------------------------------------------
	protected virtual void DoCallback(AdvertType type){
		// Each stored callback fires at most once: it receives the name from Init and the result,
		// then is cleared, so later events for the same ad are dropped.
		if (_call != null) {
			_call (_name,type);
		}
		_call = null;
	}
	

}

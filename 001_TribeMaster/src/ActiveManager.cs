/*
 * Wraps a pay control used to unlock ActiveTypes. Init attaches a CodeControl to the GameControl
 * object, registers every configured ActiveItem with it and subscribes to its result event. If
 * anything in Init throws, _pay_control stays null: IsActive answers false, GetData null, and
 * GetFuncInfo returns normal values. Each request stores the caller's callback; OnCallback maps
 * the PayResult to an ActiveResult, and DoCallback invokes the callback and then clears it.
 */
using System;
using UnityEngine;

using TribeMaster.Data;
using TribeMaster.Conf;

/// <summary>
/// 激活器
/// </summary>
public class ActiveManager
{
	#region 成员属性定义区
	private GameControl _control;
	private PayControl _pay_control;
	/// <summary>
	/// Holds one pending caller callback; a new request replaces it, and it is cleared after it
	/// fires.
	/// </summary>
	private ActiveCallback _call_back;
	#endregion

	#region 构造函数定义区
	/// <summary>
	/// 构造函数
	/// </summary>
	public ActiveManager(GameControl control)
	{
		this._call_back = null;
		this._control = control;
		this._pay_control = null;
    }
	#endregion

	#region 公共方法定义区
	/// <summary>
	/// 初始化
	/// </summary>
	public void Init()
	{
		try
		{
			var code = this._control.gameObject.AddComponent<CodeControl>();
			code.Init(8,"文明起源","ACTIVE_CODE_KEY_PLACEHOLDER");

			var ci = ConfManager.Instance;
			foreach(var item in ci.ActiveItems.Values)
			{
				// Each item is registered with its id, key and adr_key.
				code.AddData(item.id,item.key,item.adr_key);
			}

			code.Callback += this.OnCallback;
			this._pay_control = code;
		}
		catch(Exception ex)
		{
			// On failure the error is logged and the manager runs without a pay control.
			Debug.LogError(ex.Message);
			this._pay_control = null;
		}
	}

	/// <summary>
	/// 激活动作
	/// </summary>
	public void Active(ActiveType type,ActiveCallback call) 
	{
		this._call_back = call;
		var id = (int)type;

		try
		{
			// This overload needs an IAPControl; if the control is anything else, the caller gets
			// Error at once through OnCallback.
			var pc = this._pay_control as IAPControl;
			if(null == pc)
			{
				this.OnCallback(id,PayResult.PayError);
				return;
			}

			pc.Pay(id);
		}
		catch(Exception ex)
		{
			Debug.LogError(ex.Message);
			this.OnCallback(id,PayResult.PayError);
		}
	}

	/// <summary>
	/// 激活动作
	/// </summary>
	public void Active(ActiveType type,string code,ActiveCallback call) 
	{
		this._call_back = call;
		var id = (int)type;

		try
		{
			// The code overload needs a CodeControl and forwards the code unchanged.
			var pc = this._pay_control as CodeControl;
			if(null == pc)
			{
				this.OnCallback(id,PayResult.PayError);
				return;
			}

			pc.Pay(id,code);
		}
		catch(Exception ex)
		{
			Debug.LogError(ex.Message);
			this.OnCallback(id,PayResult.PayError);
		}
	}

	/// <summary>
	/// 还原激活
	/// </summary>
	public void Restore(ActiveType type,ActiveCallback call) 
	{
		this._call_back = call;
		var id = (int)type;

		try
		{
			var pc = this._pay_control as IAPControl;
			if(null == pc)
			{
				this.OnCallback(id,PayResult.PayError);
				return;
			}

			pc.Restore(id);
		}
		catch(Exception ex)
		{
			Debug.LogError(ex.Message);
			this.OnCallback(id,PayResult.PayError);
		}
	}

	/// <summary>
	/// 获取数据
	/// </summary>
	public PayData GetData(ActiveType type) 
	{
		if(null == this._pay_control) return null;

		return this._pay_control.GetData((int)type);
	}

	/// <summary>
	/// 是否激活
	/// </summary>
	public bool IsActive(ActiveType type)
	{
		if(null == this._pay_control) return false;

		// IsPay takes the type as a byte, matching the byte cast in OnCallback.
		return this._pay_control.IsPay((byte)type);
	}

	/// <summary>
	/// 获取功能信息
	/// </summary>
	public int GetFuncInfo(string key)
    {
		var ci = ConfManager.Instance;
		// An unknown key gives 0. A paid active_id gives active_num; otherwise, including with no
		// pay control, it gives normal_num.
		if(!ci.ActiveFuncs.ContainsKey(key)) return 0;

		var item = ci.ActiveFuncs[key];
		if(null != this._pay_control && this._pay_control.IsPay(item.active_id))
		{
			return item.active_num;
		}
		else
		{
			return item.normal_num;
		}
    }
    #endregion

    #region 内部方法定义区
    private void OnCallback(int id,PayResult result)
	{
		var type = (ActiveType)(byte)id;

		// PayResult values not listed here produce no callback, and the stored callback stays
		// pending.
		switch(result)
		{
		case PayResult.Success:
		        // A successful Advert activation hides the banner before the caller is told.
		        if(type == ActiveType.Advert)
		        {
		            AdsControl.Instance.HideBanner();
		        }
		        this.DoCallback(type,ActiveResult.Success);
		        break;
		case PayResult.PayError:
		        this.DoCallback(type,ActiveResult.Error);
		        break;
		case PayResult.NoRestore:
		        this.DoCallback(type,ActiveResult.NoRestore);
		        break;
		case PayResult.CancelPay:
		        this.DoCallback(type,ActiveResult.Cancel);
		        break;
		}
	}

	private void DoCallback(ActiveType type,ActiveResult result)
	{
		if(this._call_back != null)
		{
			this._call_back(type,result);
			// Cleared after the call so a repeated result does not reach the caller twice.
			this._call_back = null;
		}
   	}
	#endregion
}

/*
 * Shows the activation form for one ActiveType and sends pay, code and restore requests to
 * GameControl's ActiveManager. SetType stores the type and fills either the iOS or the Android
 * panel set, chosen by PlatformTool.IsIOS. While an iOS pay or restore request is pending,
 * ShadePanel covers the form. OnCallback hides it, then either refreshes the data on success or
 * shows an error on the current platform's prompt text.
 */
using UnityEngine.UI;
using UnityEngine;

using TribeMaster.Conf;
/// <summary>
///     激活控件
/// </summary>
public class ActiveControl : FormControl 
{
    #region      成员属性定义区
    public Text RandomText;
    public InputField ActiveInput;
    public GameObject ShadePanel;

    public Text ADRTitleText;
    public Text IOSTitleText;
    public Text ADRContentText;
    public Text IOSContentText;
    public Text ADRPromptText;
    public Text IOSPromptText;
		  
    public GameObject ADRActiveText;
    public GameObject IOSActiveText;

    public GameObject ADRActivePanel;
    public GameObject IOSActivePanel;

    public GameObject ADRShowPanel;
    public GameObject IOSShowPanel;

    /// <summary>
    /// Type sent with every request and used to pick config and paid state; it is set only by
    /// SetType.
    /// </summary>
    private ActiveType _active_type;
    #endregion

    #region      公共成员方法定义区
	/// <summary>
	/// 关闭按钮点击
	/// </summary>
	public void OnCloseClick() 
	{
		this.Close();
	}

	/// <summary>
	/// Taps on the shade while a request is pending show ActiveError6 and do nothing else.
	/// </summary>
	public void OnShadeClick()
	{
		//暗屏状态不能点击
		this.ShowPrompt(ConfManager.Instance.ShowInfos["ActiveError6"]);
	}

	/// <summary>
	/// 恢复按钮点击
	/// </summary>
	public void OnRestoreClick() 
	{
		// The shade goes up before the request because the result arrives through OnCallback,
		// which lowers it.
		this.ShadePanel.SetActive(true);
		GameControl.Instance.ActiveManager.Restore(this._active_type,this.OnCallback);
    }

    /// <summary>
    /// 苹果充值按钮点击
    /// </summary>
    public void OnIOSPayClick() 
	{
		this.ShadePanel.SetActive(true);
		GameControl.Instance.ActiveManager.Active(this._active_type,this.OnCallback);
    }
		
	/// <summary>
	/// 安卓充值按钮点击
	/// </summary>
	public void OnADRPayClick() 
	{
		// The Android path needs a typed code; an empty field shows ActiveError1 and sends
		// nothing.
		if(this.ActiveInput.text == string.Empty) 
		{
			//激活码不能空
			this.ShowPrompt(ConfManager.Instance.ShowInfos["ActiveError1"]);
			return;
		}

		GameControl.Instance.ActiveManager.Active(this._active_type,
			this.ActiveInput.text,this.OnCallback);
	}

	/// <summary>
	/// 设置类型
	/// </summary>
	public void SetType(ActiveType type) 
	{
		// OnShow only resets the shade and prompts; the texts are filled here, so this must follow
		// Show.
		this._active_type = type;
		this.ShowData();
	}
    #endregion

    #region      内部成员方法定义区
    protected override void OnShow()
    {
        gameObject.SetActive(true);

        // Clears leftovers from a previous request.
        this.ShadePanel.SetActive(false);
        this.ADRPromptText.gameObject.SetActive(false);
        this.IOSPromptText.gameObject.SetActive(false);
    }

    protected override void OnHide()
    {
        gameObject.SetActive(false);
    }

    private void ShowData()
    {
        if(PlatformTool.IsIOS)
        {
            this.ShowIOS();
        }
        else
        {
            this.ShowADR();
        }
    }

    private void ShowADR()
    {
		var ci = ConfManager.Instance;
		// ActiveItems is keyed by the type cast to byte.
		var item = ci.ActiveItems[(byte)this._active_type];

        this.IOSShowPanel.SetActive(false);
        this.ADRShowPanel.SetActive(true);

        // Paid types hide the pay panel and show the activated text instead.
        if(GameControl.Instance.ActiveManager.IsActive(this._active_type))
        {
            this.ADRActivePanel.SetActive(false);
            this.ADRActiveText.SetActive(true);
        }
        else
        {
            this.ADRActivePanel.SetActive(true);
            this.ADRActiveText.SetActive(false);
        }

		var data = GameControl.Instance.ActiveManager.GetData(this._active_type);
		// RandomText changes only when pay data exists; otherwise it keeps its previous text.
		if(data != null)
		{
			this.RandomText.text = data.PayKey;
		}

        this.ADRTitleText.text = item.name;
		// Advert shows its description as is. Special fills two placeholders with the active_num
		// of child_count and save_count. Other types leave the content text unchanged.
		switch(this._active_type)
		{
		case ActiveType.Advert:
			this.ADRContentText.text = item.adr_desc;
			break;
		case ActiveType.Special:
			var af1 = ci.ActiveFuncs ["child_count"];
			var af2 = ci.ActiveFuncs ["save_count"];
			this.ADRContentText.text = string.Format (item.adr_desc,
				af1.active_num, af2.active_num);
			break;
		}
    }

    private void ShowIOS()
    {
		var ci = ConfManager.Instance;
		var item = ci.ActiveItems[(byte)this._active_type];

        this.IOSShowPanel.SetActive(true);
        this.ADRShowPanel.SetActive(false);

        if(GameControl.Instance.ActiveManager.IsActive(this._active_type))
        {
            this.IOSActivePanel.SetActive(false);
            this.IOSActiveText.SetActive(true);
        }
        else
        {
            this.IOSActivePanel.SetActive(true);
            this.IOSActiveText.SetActive(false);
        }

		this.IOSTitleText.text = item.name;
		switch(this._active_type)
		{
		case ActiveType.Advert:
			this.IOSContentText.text = item.ios_desc;
			break;
		case ActiveType.Special:
			var af1 = ci.ActiveFuncs ["child_count"];
			var af2 = ci.ActiveFuncs ["save_count"];
			this.IOSContentText.text = string.Format (item.ios_desc,
				af1.active_num, af2.active_num);
			break;
		}
    }

	/// <summary>
	/// Only the current platform's prompt is made visible.
	/// </summary>
	private void ShowPrompt(string info)
	{
        if(PlatformTool.IsIOS)
        {
            this.IOSPromptText.gameObject.SetActive(true);
            this.IOSPromptText.text = info;
        }
        else
        {
            this.ADRPromptText.gameObject.SetActive(true);
            this.ADRPromptText.text = info;
        }
	}

	private void OnCallback(ActiveType type,ActiveResult result)
	{
        //去除阴影
        this.ShadePanel.SetActive(false);
			
		switch(result)
		{
		case ActiveResult.Success:
		        // Success re-runs ShowData so the panel switches to the activated text.
		        this.ShowData ();
		        break;
		case ActiveResult.NoRestore:
		        this.ShowPrompt(ConfManager.Instance.ShowInfos["ActiveError4"]);
		        break;
		case ActiveResult.Cancel:
		        this.ShowPrompt(ConfManager.Instance.ShowInfos["ActiveError5"]);
		        break;
		case ActiveResult.Error:
		        // Errors use ActiveError3 on iOS and ActiveError2 on Android.
		        if(PlatformTool.IsIOS)
		        {
		            this.ShowPrompt(ConfManager.Instance.ShowInfos["ActiveError3"]);
		        }
		        else
		        {
		            this.ShowPrompt(ConfManager.Instance.ShowInfos["ActiveError2"]);
		        }
		        break;
		}
	}
    #endregion
}

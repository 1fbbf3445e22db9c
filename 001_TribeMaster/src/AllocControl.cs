/*
 * Lets the player split the tribe's working-age people across the open work fields. OnShow copies
 * current counts into _alloc_temp and builds one row per open field with work > 0. It also shows
 * the surplus, which is the total minus people already assigned. Each row's input and slider
 * listeners clamp the edited value to what the other fields leave free and update the surplus.
 * OnConfirmClick writes the edits back to AllocInfo only when the surplus is zero; closing any
 * other way leaves AllocInfo untouched.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using TribeMaster.Data;
using TribeMaster.Conf;
using UnityEngine.Events;

/// <summary>
/// 发展控件
/// </summary>
public class AllocControl : GuideControl 
{
	#region 成员属性定义区
	/// <summary>
	/// Height of one row, used to size ListPanel.
	/// </summary>
	public float ItemHeight;
	public Text TotalText;
	public Text SurplusText;
	public Text PromptText;
	public Button CloseButton;
	public GameObject ListPanel;
	public AssistControl AssistControl;

	/// <summary>
	/// Total people to distribute; also the slider maximum.
	/// </summary>
	private int _total_count;
	/// <summary>
	/// Unassigned people; confirm needs this to be zero.
	/// </summary>
	private int _surplus_count;
	/// <summary>
	/// Pending counts keyed by field id; row transforms are keyed the same way.
	/// </summary>
	private Dictionary<int,int> _alloc_temp;
	private Dictionary<int,Transform> _show_temp;
	#endregion

	#region 内部构造函数定义区
	private void Awake() 
	{
		this._total_count = 0;
		this._surplus_count = 0;
		this.PromptText.gameObject.SetActive(false);

		this._alloc_temp = new Dictionary<int,int>();
		this._show_temp = new Dictionary<int,Transform>();
		this.GuideImage.gameObject.SetActive(false);
	}
	#endregion

	#region 公共成员方法定义区
	/// <summary>
	/// 隐藏关闭按钮
	/// </summary>
	public void HideClose()
	{
		// OnShow shows the button again, so call this after Show.
		this.CloseButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// 关闭按钮点击
	/// </summary>
	public void OnCloseClick()
	{
		this.Close();
	}

	/// <summary>
	/// 辅助按钮点击
	/// </summary>
	public void OnAssistClick()
	{
		var ti = StageManager.Instance.TribeInfo;
		
		var farm_limit = 0;
		var hunt_limit = 0;
		var gather_limit = 0;
		var craft_limit = 0;
		var teach_limit = 0;

		var farm_speed = 0f;
		var hunt_speed = 0f;
		var gather_speed = 0f;
		var craft_speed = 0f;
		var teach_speed = 0f;

		// Fields 1 to 5 are read in turn; a closed field keeps limit 0 and speed 0.
		var temp = 1;
		var conf = ti.AllocInfo.GetAlloc(temp);
		if(conf.Open > 0)
		{
			farm_limit = ti.GetWlimit(temp);
			farm_speed = ti.GetFspeed(temp);
		}

		temp = 2;
		conf = ti.AllocInfo.GetAlloc(temp);
		if(conf.Open > 0)
		{
			hunt_limit = ti.GetWlimit(temp);
			hunt_speed = ti.GetFspeed(temp);
		}

		temp = 3;
		conf = ti.AllocInfo.GetAlloc(temp);
		if(conf.Open > 0)
		{
			gather_limit = ti.GetWlimit(temp);
			gather_speed = ti.GetFspeed(temp);
		}

		temp = 4;
		conf = ti.AllocInfo.GetAlloc(temp);
		if(conf.Open > 0)
		{
			craft_limit = ti.GetWlimit(temp);
			craft_speed = ti.GetFspeed(temp);
		}

		temp = 5;
		conf = ti.AllocInfo.GetAlloc(temp);
		if(conf.Open > 0)
		{
			teach_limit = ti.GetWlimit(temp);
			teach_speed = ti.GetFspeed(temp);
		}

		this.AssistControl.Show();
		// Ten values in farm, hunt, gather, craft, teach order, each as a limit followed by a
		// speed.
		this.AssistControl.SetInfo("Alloc",farm_limit,farm_speed,hunt_limit,hunt_speed,gather_limit,gather_speed,craft_limit,craft_speed,teach_limit,teach_speed);
	}

	/// <summary>
	/// 重置按钮点击
	/// </summary>
	public void OnResetClick() 
	{
		this.ShowSurplus (this._total_count);
		// Keys are copied first so the dictionary is not changed while it is being enumerated.
		var keys = new List<int>();

		foreach(var key in this._alloc_temp.Keys) 
		{
			keys.Add(key);
		}

		foreach(var key in keys) 
		{
			this._alloc_temp[key] = 0;
			// Setting the slider can fire its listener, which recomputes the surplus from the
			// entries not yet zeroed; once every row is zero the surplus equals the total.
			this.ShowItem(this._show_temp[key],ConfManager.Instance.FieldItems[key]);
		}
	}

	/// <summary>
	/// 确定按钮点击
	/// </summary>
	public void OnConfirmClick() 
	{
		// For example, total 10 with 9 assigned leaves surplus 1, so AllocFail is shown and
		// nothing is saved.
		if(this._surplus_count > 0) 
		{
			this.PromptText.text = ConfManager.Instance.ShowInfos["AllocFail"];
			this.PromptText.gameObject.SetActive(true);
		}
		else 
		{
			var info = StageManager.Instance.TribeInfo;
			foreach(var item in this._alloc_temp) 
			{
				info.AllocInfo.GetAlloc(item.Key).Count = item.Value;
			}
			// Food is recomputed after the new counts are stored.
			info.DoFoodChange();

			this.Close();
		}
	}
	#endregion

	#region 内部成员方法定义区
	protected override void OnShow() 
	{
		this.CloseButton.gameObject.SetActive(true);
		this.PromptText.gameObject.SetActive(false);
		base.OnShow();

		var row = 0;
		AllocData adata = null;

		this._show_temp.Clear();
		this._alloc_temp.Clear();

		var ci = ConfManager.Instance;
		var ti = StageManager.Instance.TribeInfo;

		// The total is the tribe count for SectionAges[2].
		this._total_count = ti.GetCount(ci.SectionAges[2]);
		this.TotalText.text = this._total_count.ToString();

		foreach(var field in ci.FieldItems.Values) 
		{
			adata = ti.AllocInfo.GetAlloc(field.id);
			if(adata != null && field.work > 0 && adata.Open > 0) 
			{
				this._alloc_temp[field.id] = adata.Count;
				this.ShowItem(row,field);

				row ++;
			}
		}
		// For example, 4 rows at ItemHeight 80 make the list 320 tall.
		var height = row * this.ItemHeight;

		var rect = this.ListPanel.GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2(rect.sizeDelta.x,height);
		// Rows are reused child objects; the ones past the last used row are hidden.
		for (int i = row; i < this.ListPanel.transform.childCount; i++)
		{
			this.ListPanel.transform.GetChild(i).gameObject.SetActive(false);
		}

		// The surplus starts at the total minus the counts already saved in AllocInfo.
		this.ShowSurplus(this._total_count - ti.AllocInfo.TotalCount);

		var gi = GameControl.Instance.GuideManager;
		// When the guide manager reports the "alloc" step, it is saved and a pointer is started.
		if(gi.CheckFunc("alloc"))
		{
			gi.SaveFunc("alloc");
			this.StartPoint(new Vector3(-320,440,0),2,2);
		}
	}

	/// <summary>
	/// 显示剩余
	/// </summary>
	private void ShowSurplus(int count)
	{
		this._surplus_count = count;
		this.SurplusText.text = count.ToString();
	}

	/// <summary>
	/// 显示项目
	/// </summary>
	private void ShowItem(Transform form,FieldItem conf) 
	{
		var count = this._alloc_temp[conf.id];
		form.Find("Slider").GetComponent<Slider>().value = count;
		form.Find("Input").GetComponent<InputField>().text = count.ToString();
	}

	/// <summary>
	/// 显示项目
	/// </summary>
	private void ShowItem(int index, FieldItem conf) 
	{
		var count = this._alloc_temp[conf.id];
		var form = this.ListPanel.transform.GetChild(index);
		form.Find("Text").GetComponent<Text>().text = conf.name + "：";

		var input = form.Find("Input").GetComponent<InputField>();
        input.text = count.ToString();

		var slider = form.Find("Slider").GetComponent<Slider>();
		slider.maxValue = this._total_count;
		slider.value = count;

		// Rows are reused between shows, so old listeners are removed to keep them from stacking.
		input.onEndEdit.RemoveAllListeners();
		input.onEndEdit.AddListener((string msg) =>
		{
			var other = 0;
			int temp;
			// Text that is not a number, or is negative, counts as 0.
			if(!int.TryParse(msg, out temp) || temp < 0)
			{
				temp = 0;
			}
			foreach(var item in this._alloc_temp) 
			{
				if(item.Key != conf.id) 
				{
					other += item.Value;
				}
			}

			// For example, total 10 with 6 in other fields gives surp 4: typing 7 is clamped to 4
			// with surplus 0, and typing 3 leaves surplus 1.
			var surp = this._total_count - other;
			if(surp < temp) 
			{
				temp = surp;
                input.text = temp.ToString();

				this._alloc_temp[conf.id] = temp;
				this.ShowSurplus(surp - temp);
                // Setting the slider fires its listener with the same value, which reaches the
                // same result.
                slider.value = temp;
            }
            else 
			{
				input.text = temp.ToString();
				this._alloc_temp[conf.id] = temp;
				this.ShowSurplus(surp - temp);
                slider.value = temp;
            }
		});

		slider.onValueChanged.RemoveAllListeners();
		slider.onValueChanged.AddListener((a) =>
		{
			var other = 0;
			// The slider value is truncated to a whole number.
			var temp = (int)slider.value;
			foreach(var item in this._alloc_temp) 
			{
				if(item.Key != conf.id) 
				{
					other += item.Value;
				}
			}

			var surp = this._total_count - other;
			if(surp < temp) 
			{
				temp = surp;
				input.text = temp.ToString();

				this._alloc_temp[conf.id] = temp;
				this.ShowSurplus(surp - temp);
				// Setting the value re-enters this listener with temp equal to surp, so the second
				// pass takes the else branch.
				slider.value = temp;
			}
			else 
			{
				input.text = temp.ToString();
				this._alloc_temp[conf.id] = temp;
				this.ShowSurplus(surp - temp);
			}
		});

		form.gameObject.SetActive(true);
		this._show_temp[conf.id] = form;
    }
	#endregion
}

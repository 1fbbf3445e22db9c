/*
 * Drives the in-game button bar: each public handler plays a click sound, usually collapses the
 * three sub-panels, then opens a form or dialog or starts an action. Init decides which buttons
 * are visible from InfoControl, GameControl and ChnlHandler flags. HidePanel saves the active
 * state of the Tribe, Collect and System panels into _panel_record before hiding them.
 * OnPanelClose, handed to the forms it opens, replays that snapshot, so a form opened from a
 * sub-panel can return to it. Several handlers branch on whether the Advert activation is paid and
 * show a different dialog.
 */
using UnityEngine;

using System.Text;
using System.Collections.Generic;

using TribeMaster.Data;
using TribeMaster.Conf;

/// <summary>
/// 操作控件
/// </summary>
public class ActionControl : MonoBehaviour 
{
	#region 成员属性定义区
	public GameObject AdvertObj;
	public GameObject GodfObj;
	public GameObject RankObj;
	public GameObject ForumObj;
	public GameObject RecomObj;
	public GameObject ActiveObj;
	public GameObject OrdealObj;
	public GameObject VersionObj;
	public GameObject ShareObj;
	public GameObject RedeemObj;

	public GameObject TribePanel;
	public GameObject CollectPanel;
	public GameObject SystemPanel;

	public ResetControl  ResetControl;
	public HelpControl   HelpControl;
	public GodfControl   GodfControl;
	public ActiveControl ActiveControl;
	public AllocControl  AllocControl;
	public SocialControl SocialControl;
	public PolicyControl PolicyControl;

	public DetailControl  DetailControl;
	public PeopleControl  PeopleControl;
	public FigureControl  FigureControl;
	public GoodsControl   GoodsControl;
	public TechControl    TechControl;
	public StudyControl   StudyControl;
	public AchievControl  AchievControl;
	public LegendControl  LegendControl;

	public SetupControl   SetupControl;
	public OnfileControl  OnfileControl;
	public RankControl    RankControl;
	public VersionControl VersionControl;
	public RecomControl   RecomControl;
	public AssistControl  AssistControl;
	public VerifyControl  VerifyControl;
	public NoticeControl  NoticeControl;

	/// <summary>
	/// Active state of each sub-panel as saved by the latest HidePanel; ShowPanel replays it. Init
	/// empties it, so a close callback that runs after Init restores nothing.
	/// </summary>
	private Dictionary<GameObject,bool> _panel_record;
	#endregion

	#region  内部构造函数定义区
	private void Awake()
	{
		// Created in Awake so it exists before Start calls HidePanel.
		this._panel_record = new Dictionary<GameObject,bool>();
	}
	#endregion

	#region  公共成员方法定义区
	private void Start()
	{
		// Saves the editor-set panel states and hides all three sub-panels at startup.
		this.HidePanel();
	}

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init() 
	{
		// Drops saved panel states from earlier use; only the Tribe and System panels are forced
		// hidden here, and the Collect panel keeps its current state.
		this._panel_record.Clear();
		this.TribePanel.SetActive(false);
		this.SystemPanel.SetActive(false);

		var info = InfoControl.Instance;
		this.RankObj.SetActive(info.CanRank);
		this.ForumObj.SetActive(info.CanFrm);
		this.RecomObj.SetActive(info.CanRcm);
		this.ActiveObj.SetActive(info.CanPay);
		this.VersionObj.SetActive(info.CanUpd);
		this.ShareObj.SetActive(info.CanShr);
		// The ordeal button is shown only in the Culture game mode.
		this.OrdealObj.SetActive(GameControl.Instance.GameMode == GameMode.Culture);

		// Redeem needs both a channel manager and its CanRedeem flag; the null test comes first so
		// the property is never read on a missing manager.
		this.RedeemObj.SetActive(ChnlHandler.Instance.Manager != null
			&& ChnlHandler.Instance.Manager.CanRedeem);

		this.SetAdvert();
	}

	/// <summary>
	/// 刷新福气按钮
	/// </summary>
	public void RefreshGodf(bool value) 
	{
		this.GodfObj.SetActive(value);
	}

	/// <summary>
	/// 重启按钮点击
	/// </summary>
	public void OnResetClick() 
	{
		this.Click2Sound();
		this.HidePanel();

		// When Advert activation is paid, reset goes through a verify dialog describing the Reward
		// born item; otherwise the plain reset form opens.
		var ai = GameControl.Instance.ActiveManager;
		if(ai.IsActive(ActiveType.Advert))
		{
			var ci = ConfManager.Instance;
			var level = GameControl.Instance.BornManager.GetLevel();
			// Born items are keyed as level * 100 + the Reward advert's born id; for example level
			// 2 with born id 3 reads key 203.
			var bi = ci.BornItems [level * 100 + ci.AdvertKinds [(int)AdvertType.Reward].born];
			// Placeholders 0 to 3 receive the item's two count values and two talent values, in
			// that order.
			var content = string.Format (ci.ShowInfos ["ReopenVerify"],
				              bi.count [0], bi.count [1], 
				              bi.talent [0], bi.talent [1]);
			
			this.VerifyControl.Show ();
			this.VerifyControl.SetContent (content)
			    .SetConfirm (() => StageManager.Instance.HandleReopen ((int)AdvertType.Reward));
		}
		else
		{
			this.ResetControl.Show ();
		}
	}

	/// <summary>
	/// 帮助按钮点击
	/// </summary>
	public void OnHelpClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.HelpControl.Show();
	}

	/// <summary>
	/// 试炼按钮点击
	/// </summary>
	public void OnOrdealClick() 
	{
		this.Click1Sound();
		this.HidePanel();

		// A notice appears only when a warned ordeal exists; otherwise the click just closes the
		// sub-panels.
		var oi = StageManager.Instance.TribeInfo.OrdealInfo.GetWarnOrdeal();
		if(oi != null)
		{
			FieldTech fti = null;
			FieldItem fii = null;

			var ci = ConfManager.Instance;
			var tempM = ci.ShowInfos["OrdealMust"];
			var tempA = ci.ShowInfos["OrdealAdvice"];
			// The text starts with the ordeal description, then adds one line per required tech
			// and one line per advised tech.
			var sb = new StringBuilder(oi.desc);

			foreach(int id in oi.musts)
			{
				// Each tech id selects a FieldTech1s entry, and that entry's field id picks the
				// FieldItems entry whose name goes into the line.
				fti = ci.FieldTech1s[id];
				fii = ci.FieldItems[fti.field];

				sb.Append("\n");
				sb.Append(string.Format(tempM,fii.name,fti.name));
			}

			foreach(int id in oi.advices)
			{
				fti = ci.FieldTech1s[id];
				fii = ci.FieldItems[fti.field];

				sb.Append("\n");
				sb.Append(string.Format(tempA,fii.name,fti.name));
			}

			this.NoticeControl.Show();
			this.NoticeControl.SetTitle(oi.name);
			this.NoticeControl.SetContent(sb.ToString());
		}
	}

	/// <summary>
	/// 广告按钮点击
	/// </summary>
	public void OnAdvertClick() 
	{
		this.Click1Sound();
		this.HidePanel();

		// SetAdvert is the form's callback, so the advert button is refreshed by that form.
		// SetType is called after Show to fill the form with Advert data.
		this.ActiveControl.Show(this.SetAdvert);
		this.ActiveControl.SetType(ActiveType.Advert);
	}

	/// <summary>
	/// 分享按钮点击
	/// </summary>
	public void OnShareClick()
	{
		var info = StageManager.Instance.TribeInfo;
		// Once the Share flag is set, sharing runs with no reward callback. Before that, a prompt
		// is shown, and confirming it goes through OnStartShare, which grants the reward.
		if(info.Share.Value)
		{
			GameControl.Instance.StartShare(null);
		}
		else
		{
			var ci = ConfManager.Instance;

			this.NoticeControl.Show(this.OnStartShare);
			this.NoticeControl.SetContent(string.Format(ci.ShowInfos["SharePrompt"]
				,ci.GlobalInfos["ShareFortune"]));
		}
	}

	/// <summary>
	/// 开始分享
	/// </summary>
	private void OnStartShare()
	{
		// The reward runs inside StartShare's callback: ShareFortune is added to Fortune, the
		// Share flag is set so OnShareClick stops offering it, then data is saved.
		GameControl.Instance.StartShare(() => 
		{
			var ci = ConfManager.Instance;

			var info = StageManager.Instance.TribeInfo;
			info.Fortune.Change(ci.GlobalInfos["ShareFortune"]);
			info.Share.Update(true);
			StageManager.Instance.SaveData();
		});
	}

	/// <summary>
	/// 礼包按钮点击
	/// </summary>
	public void OnRedeemClick() 
	{
		this.Click1Sound();
		this.HidePanel();

		// Without a channel control the click only closes the sub-panels.
		if(ChnlHandler.Instance.Control != null)
		{
			ChnlHandler.Instance.Control.ShowRedeem();
		}
	}

	/// <summary>
	/// 福气按钮点击
	/// </summary>
	public void OnGodfClick() 
	{
		this.Click1Sound();
		this.HidePanel();

		var ai = GameControl.Instance.ActiveManager;
		// With Advert paid, a notice offers the Reward advert's fortune directly. Its callback
		// adds that fortune and clears the Godf flag. Otherwise the Godf form opens.
		if(ai.IsActive(ActiveType.Advert))
		{
			var ci = ConfManager.Instance;
			var conf = ci.AdvertKinds [(int)AdvertType.Reward];
			var info = string.Format(ci.ShowInfos ["GodfNofify"], conf.fortune);

			this.NoticeControl.Show(() =>
				{
					var temp = StageManager.Instance.TribeInfo;
					temp.Fortune.Change (conf.fortune);
					temp.Godf.Update (false);
				});
			this.NoticeControl.SetContent(info);
		}
		else 
		{
			this.GodfControl.Show();
		}
	}

	/// <summary>
	/// 忙碌按钮点击
	/// </summary>
	public void OnWorkClick() 
	{
		// Reset and Work play the second-level sound; the other buttons play the first-level one.
		this.Click2Sound();
		this.HidePanel();
		StageManager.Instance.StartWork();
	}

	/// <summary>
	/// 发展按钮点击
	/// </summary>
	public void OnAllocClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.AllocControl.Show();
	}

	/// <summary>
	/// 交往按钮点击
	/// </summary>
	public void OnSocialClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.SocialControl.Show();
	}

	/// <summary>
	/// 政令按钮点击
	/// </summary>
	public void OnPolicyClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.PolicyControl.Show();
	}

	/// <summary>
	/// 部族按钮点击
	/// </summary>
	public void OnTribeClick() 
	{
		this.Click1Sound();
		// SetPanel toggles this panel and hides the other two.
		this.SetPanel(TribePanel);
	}

	/// <summary>
	/// 详情按钮点击
	/// </summary>
	public void OnDetailClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		// OnPanelClose is given to the form. When invoked, it restores the sub-panel states saved
		// by the HidePanel call just above.
		this.DetailControl.Show(this.OnPanelClose);
	}

	/// <summary>
	/// 人口按钮点击
	/// </summary>
	public void OnPeopleClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.PeopleControl.Show(this.OnPanelClose);
	}

	/// <summary>
	/// 人物按钮点击
	/// </summary>
	public void OnFigureClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.FigureControl.Show(this.OnPanelClose);
	}

	/// <summary>
	/// 物品按钮点击
	/// </summary>
	public void OnGoodsClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.GoodsControl.Show(this.OnPanelClose);
	}

	/// <summary>
	/// 科技按钮点击
	/// </summary>
	public void OnTechClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.TechControl.Show(this.OnPanelClose);
	}

	/// <summary>
	/// 深度钻研按钮点击
	/// </summary>
	public void OnStudyClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.StudyControl.Show(this.OnPanelClose);
	}

	/// <summary>
	/// 收集按钮点击
	/// </summary>
	public void OnCollectClick() 
	{
		this.Click1Sound();
		this.SetPanel(CollectPanel);
	}

	/// <summary>
	/// 成就按钮点击
	/// </summary>
	public void OnAchievClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.AchievControl.Show(this.OnPanelClose);
	}

	/// <summary>
	/// 传说按钮点击
	/// </summary>
	public void OnLegendClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.LegendControl.Show(this.OnPanelClose);
	}

	/// <summary>
	/// 系统按钮点击
	/// </summary>
	public void OnSystemClick() 
	{
		this.Click1Sound();
		this.SetPanel(SystemPanel);
	}

	/// <summary>
	/// 设置按钮点击
	/// </summary>
	public void OnSetupClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.SetupControl.Show(this.OnPanelClose);
	}

	/// <summary>
	/// 档案按钮点击
	/// </summary>
	public void OnOnfileClick()
	{
		this.Click1Sound();
		this.HidePanel();
		this.OnfileControl.Show(this.OnPanelClose);
		// The file form is put in Show mode and starts showing right after it opens.
		this.OnfileControl.SetMode(OnfileMode.Show).StartShow();
	}

	/// <summary>
	/// 排行榜按钮点击
	/// </summary>
	public void OnRankClick()
	{
		this.Click1Sound();
		this.HidePanel();
		this.RankControl.Show(this.OnPanelClose);
	}

	/// <summary>
	/// 激活按钮点击
	/// </summary>
	public void OnActiveClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.ActiveControl.Show(this.OnPanelClose);
		// Same Advert form as OnAdvertClick, but its callback restores the sub-panels instead of
		// refreshing the advert button.
		this.ActiveControl.SetType(ActiveType.Advert);
	}

	/// <summary>
	/// 版本按钮点击
	/// </summary>
	public void OnVersionClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.VersionControl.Show(this.OnPanelClose);
	}

	/// <summary>
	/// 推荐按钮点击
	/// </summary>
	public void OnRecomClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		this.RecomControl.Show(this.OnPanelClose);
	}

	/// <summary>
	/// 论坛按钮点击
	/// </summary>
	public void OnForumClick() 
	{
		this.Click1Sound();
		// Forum and Exit leave the sub-panels as they are.
		Application.OpenURL(InfoControl.Instance.FrmUrl);
	}

	/// <summary>
	/// 返回按钮点击
	/// </summary>
	public void OnReturnClick() 
	{
		this.Click1Sound();
		this.HidePanel();
		StageManager.Instance.HideBanner();
		GameControl.Instance.ChangeView(GameView.Start);
	}

	/// <summary>
	/// 退出按钮点击
	/// </summary>
	public void OnExitClick() 
	{
		this.Click1Sound();
		SystemTool.ExitApp();
	}

	/// <summary>
	/// 隐藏按钮点击
	/// </summary>
	public void OnHideClick() 
	{
		// Hiding plays no sound.
		this.HidePanel();
	}

	/// <summary>
	/// 福气按钮点击
	/// </summary>
	public void OnFortuneClick() 
	{
		this.Click1Sound();
		this.HidePanel();

		this.AssistControl.Show();
		// Fortune, Timpact and Power pass only a key. Cimpact, Repute, Physic and Wisdom also pass
		// the tribe's current growth value.
		this.AssistControl.SetInfo("Fortune");
	}

	/// <summary>
	/// 环境影响点击
	/// </summary>
	public void OnTimpactClick() 
	{
		this.Click1Sound();
		this.HidePanel();

		this.AssistControl.Show();
		this.AssistControl.SetInfo("Timpact");
	}

	/// <summary>
	/// 文化繁荣按钮点击
	/// </summary>
	public void OnCimpactClick() 
	{
		this.Click1Sound();
		this.HidePanel();

		var info = StageManager.Instance.TribeInfo;
		this.AssistControl.Show();
		this.AssistControl.SetInfo("Cimpact", info.GetCimpactGrow());
	}

	/// <summary>
	/// 威望按钮点击
	/// </summary>
	public void OnReputeClick() 
	{
		this.Click1Sound();
		this.HidePanel();

		var info = StageManager.Instance.TribeInfo;
		this.AssistControl.Show();
		this.AssistControl.SetInfo("Repute",info.GetReputeGrow());
	}

	/// <summary>
	/// 梧桐子点击
	/// </summary>
	public void OnPhysicClick() 
	{
		this.Click1Sound();
		this.HidePanel();

		var info = StageManager.Instance.TribeInfo;
		this.AssistControl.Show();
		this.AssistControl.SetInfo("Physic", info.GetPhysicGrow());
	}

	/// <summary>
	/// 生愿值按钮点击
	/// </summary>
	public void OnWisdomClick() 
	{
		this.Click1Sound();
		this.HidePanel();

		var info = StageManager.Instance.TribeInfo;
		this.AssistControl.Show();
		this.AssistControl.SetInfo("Wisdom", info.GetWisdomGrow());
	}

	/// <summary>
	/// 进取点击
	/// </summary>
	public void OnPowerClick() 
	{
		this.Click1Sound();
		this.HidePanel();

		this.AssistControl.Show();
		this.AssistControl.SetInfo("Power");
	}
	#endregion

	#region  内部成员方法定义区
	/// <summary>
	/// 隐藏子面板
	/// </summary>
	private void HidePanel() 
	{
		// Clearing first is needed because Dictionary.Add throws on a key that already exists;
		// each call replaces the previous snapshot.
		this._panel_record.Clear();

		// States are saved before hiding, so ShowPanel brings back exactly the panels that were
		// open.
		this._panel_record.Add(this.TribePanel,this.TribePanel.activeSelf);
		this._panel_record.Add(this.CollectPanel,this.CollectPanel.activeSelf);
		this._panel_record.Add(this.SystemPanel,this.SystemPanel.activeSelf);

		this.TribePanel.SetActive(false);
		this.CollectPanel.SetActive(false);
		this.SystemPanel.SetActive(false);
	}

	/// <summary>
	/// 显示子面板
	/// </summary>
	private void ShowPanel()
	{
		foreach (var item in this._panel_record) 
		{
			item.Key.SetActive(item.Value);
		}
	}

	/// <summary>
	/// 设置子面版
	/// </summary>
	private void SetPanel(GameObject panel) 
	{
		// The state is read before HidePanel hides everything. If Tribe was open, all three end
		// hidden; if it was closed, the others are hidden and Tribe opens.
		var state = panel.activeSelf;
		this.HidePanel();

		if(state) 
		{
			panel.SetActive(false);
		}
		else 
		{
			panel.SetActive(true);
		}
	}

	/// <summary>
	/// 设置广告
	/// </summary>
	private void SetAdvert()
	{
		// The advert button shows only when paying is allowed. OpenState is true only while the
		// Advert activation is not paid.
		bool state = GameControl.Instance.ActiveManager.IsActive(ActiveType.Advert);
		this.AdvertObj.SetActive(InfoControl.Instance.CanPay);
		this.AdvertObj.GetComponent<ScaleAnimate>().OpenState = !state;
	}

	//一级音效
	private void Click1Sound()
	{
		SoundControl.Instance.PlayEffect("ui_btn1");
	}

	//二级音效
	private void Click2Sound()
	{
		SoundControl.Instance.PlayEffect("ui_btn2");
	}

	private void OnPanelClose()
	{
		this.ShowPanel();
	}
	#endregion
}

/*
 * Each time this detail form is shown, it copies the current tribe's stats from the stage manager
 * into its text fields. The scale label is the name of the tribe level config chosen by the
 * tribe's total count, and the tribe name gets the configured "Tribe" text appended.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using TribeMaster.Data;
using TribeMaster.Conf;

public class DetailControl : FormControl 
{ 
	public Text NameText;
	public Text ScaleText;
	public Text ForuneText;
	public Text TimpactText;
	public Text CimpactText;
	public Text ReputeText;
	public Text PhysicText;
	public Text WisdomText;
	public Text PowerText;

	public void OnCloseClick()
	{
		Close();
	}
	
	/// <summary>
	/// The base OnShow runs first, then the fields are filled from the tribe as it is at the moment
	/// of opening.
	/// </summary>
	protected override void OnShow()
	{
		base.OnShow ();
		ShowData();
	}

	private void ShowData()
	{
		TribeInfo tribe_info = StageManager.Instance.TribeInfo;
		int tribe_count = tribe_info.TotalCount;
		TribeLevel level_conf = ConfManager.Instance.GetTribeLevel(tribe_count);
		NameText.text = tribe_info.Name.Value + ConfManager.Instance.ShowInfos["Tribe"];
		ScaleText.text = level_conf.name;
		ForuneText.text = tribe_info.Fortune.Value.ToString();
		TimpactText.text = tribe_info.Timpact.Value.ToString();
		CimpactText.text = tribe_info.Cimpact.Intv.ToString();
		ReputeText.text = tribe_info.Repute.Intv.ToString();
		PhysicText.text = tribe_info.Physic.Intv.ToString();
		WisdomText.text = tribe_info.Wisdom.Intv.ToString();
		PowerText.text = tribe_info.Power.Intv.ToString();
	}
}

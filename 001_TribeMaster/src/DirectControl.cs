/*
 * List form for choosing a direction. On show it has the list control build one row per configured
 * field item, and clicking a row stores that item's id as the tribe's direction and closes the
 * form. ShowData is the callback the list control drives; it advances the shared index and adds up
 * row heights through its ref parameters.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using TribeMaster.Data;
using TribeMaster.Conf;

public class DirectControl : FormControl 
{ 
	public ListControl ListControl;

	public void OnCloseClick()
	{
		Close ();
	}

	protected override void OnShow()
	{
		base.OnShow ();
		ListControl.LoadData (ShowData);
	}

	private void ShowData(ref int index, ref float height)
	{
		foreach (FieldItem field_item in ConfManager.Instance.FieldItems.Values) {
			ShowItem(index, field_item, ref height);
			index ++;
		}
	}
	
	private void ShowItem(int index, FieldItem conf, ref float height)
	{
		Transform item = ListControl.GetChild(index, "Prefab/DirectItem");
		item.Find ("Text1").GetComponent<Text> ().text = conf.name;
		item.gameObject.SetActive (true);
		
		Button button = item.GetComponent<Button> ();
		// Clearing first keeps a row that is handed out again from also firing an earlier choice.
		button.onClick.RemoveAllListeners ();
		button.onClick.AddListener (delegate() {
			OnChoseClick(conf);
		});
			
		height += item.GetComponent<RectTransform> ().sizeDelta.y;
	}

	private void OnChoseClick(FieldItem conf)
	{
		StageManager.Instance.TribeInfo.Direct.Update (conf.id);
		Close ();
	}
}

/*
 * Ending screen. Init builds the description from the ending type and the optional legend id in
 * the passed table, then picks which button panel to show. In Story mode only the Flood ending
 * shows the first panel, and in Culture mode only the Culture ending does; every other ending in
 * those modes shows the second. The no-save path saves achievements and legends, deletes the
 * current mode's game slot and returns to the start view, while the save path opens the file form
 * in save mode.
 */
using System.Text;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Data;
using TribeMaster.Conf;

public class EndingManager : MonoBehaviour 
{ 
	public static EndingManager Instance;
	public Text DescText;
	public GameObject BtnPanel1;
	public GameObject BtnPanel2;
	public OnfileControl OnfileControl;
	public RankControl RankControl;
	
	private Hashtable _ending_data;

	void Awake () 
	{
		Instance = this;
	}

	public void Init(Hashtable data)
	{
		_ending_data = data;
		ConfManager conf_manager = ConfManager.Instance;
		// Both entries must be present and print as integers, or Init throws; an id of 0 or less
		// adds no legend line.
		int endi = int.Parse(_ending_data["type"].ToString());
		int id = int.Parse(_ending_data["id"].ToString());
		StringBuilder sb = new StringBuilder ();
		sb.Append (conf_manager.EndingItems [endi].desc);
		if (id > 0) {
			sb.Append ("\n");
			LegendItem conf = conf_manager.LegendItem2s [id];
			sb.Append (string.Format (conf_manager.ShowInfos ["LegendDesc"], conf.name));
		}
		DescText.text = sb.ToString ();
		// In modes other than Story and Culture, neither panel is changed.
		switch (GameControl.Instance.GameMode) { 
		case GameMode.Story:
			EndingType endi_story = (EndingType)endi;
			switch (endi_story) { 
			case EndingType.Flood:
				BtnPanel1.SetActive (true);
				BtnPanel2.SetActive (false);
				break;
			default:
				BtnPanel1.SetActive (false);
				BtnPanel2.SetActive (true);
				break;
			}
			break;
		case GameMode.Culture:
			EndingType endi_cture = (EndingType)endi;
			switch (endi_cture) { 
			case EndingType.Culture:
				BtnPanel1.SetActive (true);
				BtnPanel2.SetActive (false);
				break;
			default:
				BtnPanel1.SetActive (false);
				BtnPanel2.SetActive (true);
				break;
			}
			break;
		}
	}

	public void OnNoSaveClick()
	{
		HandleData ();
		GameControl.Instance.ChangeView (GameView.Start, null);
	}

	public void OnDoSaveClick()
	{
		OnfileControl.Show (null);
		OnfileControl.SetMode (OnfileMode.Save).StartShow ();
	}

	public void OnRankClick()
	{
		RankControl.Show (null);
	}

	private void HandleData()
	{
		GameControl.Instance.AchievManager.Save ();
		GameControl.Instance.LegendManager.Save ();
		GameControl.Instance.DataManager.DeleteGame ();
	}
}

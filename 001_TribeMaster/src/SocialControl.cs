/*
 * Relations panel. When it is shown, it lists each tribe in the current stage's SocialDict with
 * its name, head count, repute band, relation and a status mark. The empty-state text shows when
 * the dictionary has no entries.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

// 交往界面
public class SocialControl : FormControl
{
    public Text EmptyText;
    public ListControl ListControl;

    public void OnCloseClick()
    {
        Close();
    }

    protected override void OnShow()
    {
        base.OnShow();
        ListControl.LoadData(LoadItems);
    }

    private void LoadItems(ref int index, ref float height)
    {
        // Rows follow the dictionary's enumeration order; no sorting is applied.
        foreach (SocialData data in StageManager.Instance.TribeInfo.SocialInfo.SocialDict.Values)
        {
            ShowItem(index, data, ref height);
            index++;
        }
        EmptyText.text = ConfManager.Instance.ShowInfos["NoneDesc"];
        EmptyText.gameObject.SetActive(index == 0);
    }

    // 显示势力
    private void ShowItem(int index, SocialData data, ref float height)
    {
        ConfManager confm = ConfManager.Instance;
        Transform trans = ListControl.GetChild(index, "Prefab/SocialItem");
        trans.Find("Text1").GetComponent<Text>().text = data.Name;
        trans.Find("Text2").GetComponent<Text>().text = string.Format(confm.ShowInfos["CountDesc"], data.Count);
        // The repute band's name (as the events name it) with the relation.
        trans.Find("Text3").GetComponent<Text>().text = string.Format(confm.ShowInfos["SocialDesc"],
            confm.GetTribeRepute(data.Repute).name, data.Relation);
        // Status: gone, allied, or nothing to mark.
        Text status = trans.Find("Text4").GetComponent<Text>();
        status.gameObject.SetActive(data.Status == 0 || data.IsAlly > 0);
        // With Status 0 the dead label wins even for an ally. The text is set even when the mark
        // is hidden.
        status.text = confm.ShowInfos[data.Status == 0 ? "SocialDead" : "SocialAlly"];
        trans.gameObject.SetActive(true);
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }
}

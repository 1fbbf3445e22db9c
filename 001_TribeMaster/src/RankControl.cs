/*
 * Ranking panel. When it is shown, it reads every saved tribe slot from the OnfileManager, sorts
 * the slots, and lists each as a numbered row with name, people, influence and power. The
 * empty-state text appears only when no slot holds data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TribeMaster.Conf;

// 排行界面
public class RankControl : FormControl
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
        // The saved tribes, as each slot is uploaded: most people first, then influence, then power.
        List<OnfileData> datas = new List<OnfileData>();
        // Slots are numbered from 1 up to the count that the ActiveManager reports for save_count.
        // An empty slot returns null and is skipped.
        int count = GameControl.Instance.ActiveManager.GetFuncInfo("save_count");
        for (int i = 1; i <= count; i++)
        {
            OnfileData data = GameControl.Instance.OnfileManager.Get(i);
            if (data != null)
            {
                datas.Add(data);
            }
        }
        // All three keys sort descending, and later keys only break ties. Example: (10 people, 5
        // influence, 1 power) ranks before (10, 3, 9).
        datas.Sort((a, b) => a.Count != b.Count ? b.Count - a.Count
            : a.Impact != b.Impact ? b.Impact - a.Impact : b.Power - a.Power);

        foreach (OnfileData data in datas)
        {
            ShowItem(index, data, ref height);
            index++;
        }
        EmptyText.text = ConfManager.Instance.ShowInfos["NoneDesc"];
        EmptyText.gameObject.SetActive(index == 0);
    }

    // 显示名次
    private void ShowItem(int index, OnfileData data, ref float height)
    {
        ConfManager confm = ConfManager.Instance;
        Transform trans = ListControl.GetChild(index, "Prefab/RankItem");
        // The shown rank is the row index plus one, so tied tribes still get distinct ranks.
        trans.Find("Text1").GetComponent<Text>().text = (index + 1).ToString();
        trans.Find("Text2").GetComponent<Text>().text = data.Name + confm.ShowInfos["Tribe"];
        trans.Find("Text3").GetComponent<Text>().text = string.Format(confm.ShowInfos["OnfileDesc"],
            data.Count, data.Impact, data.Power);
        trans.gameObject.SetActive(true);
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }
}

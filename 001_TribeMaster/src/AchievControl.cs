/*
 * Achievement panel. When it is shown, it hands LoadItems to ListControl. LoadItems walks the
 * configured kinds in AchievKind3s order and shows every item of each enabled kind, with a done
 * mark taken from the game's AchievManager.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;

// 成就界面
public class AchievControl : FormControl
{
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

    /// <summary>
    /// index and height are running totals shared with ListControl: each shown row adds one to
    /// index and adds its own height to height.
    /// </summary>
    private void LoadItems(ref int index, ref float height)
    {
        ConfManager conf_m = ConfManager.Instance;
        AchievManager man_m = GameControl.Instance.AchievManager;

        // 按等级展示各组成就
        foreach (AchievKind kind in conf_m.AchievKind3s)
        {
            // A kind with use 0, or with no items in AchievItem2s, adds no rows.
            if (kind.use == 0 || !conf_m.AchievItem2s.ContainsKey(kind.kind))
            {
                continue;
            }
            foreach (AchievItem conf in conf_m.AchievItem2s[kind.kind])
            {
                ShowItem(index, conf, man_m.IsDone(conf.id), ref height);
                index++;
            }
        }
    }

    // 显示条目
    private void ShowItem(int index, AchievItem conf, bool flag, ref float height)
    {
        Transform trans = ListControl.GetChild(index, "Prefab/AchievItem");
        trans.Find("Text1").GetComponent<Text>().text = conf.name;
        trans.Find("Text2").GetComponent<Text>().text = conf.desc;
        // Text3 is the done mark, shown only for achievements already earned.
        trans.Find("Text3").gameObject.SetActive(flag);
        trans.gameObject.SetActive(true);
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }
}

/*
 * Help panel that lists every AssistItem from configuration and opens AssistControl with details
 * for the one picked. ShowItem binds each row's button to OnAssistClick with that row's item.
 * OnAssistClick shows the detail panel, then dispatches on the item's key. Most keys pass a growth
 * value from the tribe. Mode, Child, Offer, Alloc, Figure and Onfile gather configuration numbers
 * or build a text. Any other key passes only the key itself.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

// 帮助界面
public class HelpControl : FormControl
{
    public ListControl ListControl;
    public AssistControl AssistControl;

    public void OnCloseClick()
    {
        Close();
    }

    protected override void OnShow()
    {
        base.OnShow();
        ListControl.LoadData(LoadItems);
    }

    private void ShowData(ref int index, ref float height)
    {
        foreach (AssistItem conf in ConfManager.Instance.AssistItems.Values)
        {
            ShowItem(index, conf, ref height);
            index++;
        }
    }

    // 显示条目
    private void ShowItem(int index, AssistItem conf, ref float height)
    {
        Transform trans = ListControl.GetChild(index, "Prefab/HelpItem");

        // 名称
        trans.Find("Text1").GetComponent<Text>().text = conf.name;
        trans.gameObject.SetActive(true);

        // 点击响应
        Button button = trans.GetComponent<Button>();
        // Clearing first keeps one handler per button when the same row object is filled again.
        // Without it, a single click would open several items.
        button.onClick.RemoveAllListeners();
        // The lambda captures this call's conf, so each row keeps its own item.
        button.onClick.AddListener(() => {
            OnAssistClick(conf);
        });
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }

    // 点击条目
    public void OnAssistClick(AssistItem conf)
    {
        ConfManager conf_m = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;

        // The panel is shown before content is set; the SetInfo or SetContent call below fills it.
        AssistControl.Show(null);

        if (conf.key == "Mode")
        {
            // 游戏模式
            int mode = (int)GameControl.Instance.GameMode;
            // The suggestion comes from the ModeItems row keyed by the current GameMode's integer
            // value.
            string suggest = conf_m.ModeItems[mode].suggest;
            AssistControl.SetContent(conf.key, suggest);
        }
        else if (conf.key == "Cimpact")
        {
            // 影响力
            AssistControl.SetInfo(conf.key, info.GetCimpactGrow());
        }
        else if (conf.key == "Repute")
        {
            // 威望
            AssistControl.SetInfo(conf.key, info.GetReputeGrow());
        }
        else if (conf.key == "Physic")
        {
            // 体魄
            AssistControl.SetInfo(conf.key, info.GetPhysicGrow());
        }
        else if (conf.key == "Wisdom")
        {
            // 智力
            AssistControl.SetInfo(conf.key, info.GetWisdomGrow());
        }
        else if (conf.key == "Search")
        {
            // 探索
            AssistControl.SetInfo(conf.key, info.GetSearchGrow());
        }
        else if (conf.key == "Child")
        {
            // 子嗣
            ActiveFunc af = conf_m.ActiveFuncs["child_count"];
            // The base count from child_count and the value AchievManager returns for 52 are both
            // passed unchanged, as separate arguments.
            float per = GameControl.Instance.AchievManager.GetEffect(52);
            AssistControl.SetInfo(conf.key, af.normal_num, per);
        }
        else if (conf.key == "Offer")
        {
            // 祭祀
            System.Text.StringBuilder string_b = new System.Text.StringBuilder();
            string desc = conf_m.ShowInfos["FortuneOffer"];
            // Builds one line per TribeFortune row from its lower fortune, upper fortune and offer
            // count. Every line, the first included, starts with a newline.
            foreach (TribeFortune item in conf_m.TribeFortunes)
            {
                string_b.Append("\n");
                string_b.Append(string.Format(desc, item.down_fortune, item.up_fortune, item.offer_count));
            }
            AssistControl.SetInfo(conf.key, string_b.ToString());
        }
        else if (conf.key == "Alloc")
        {
            // 官吏
            int limit1 = 0, limit2 = 0, limit3 = 0, limit4 = 0, limit5 = 0;
            float rate1 = 0, rate2 = 0, rate3 = 0, rate4 = 0, rate5 = 0;
            // Fields 1 to 5 are checked in turn. A field whose Alloc is not open keeps limit and
            // rate at 0, so AssistControl always gets ten values as five limit/rate pairs.
            int field = 1;
            if (info.AllocInfo.GetAlloc(field).Open > 0)
            {
                limit1 = info.GetWlimit(field);
                rate1 = info.GetFspeed(field);
            }
            field = 2;
            if (info.AllocInfo.GetAlloc(field).Open > 0)
            {
                limit2 = info.GetWlimit(field);
                rate2 = info.GetFspeed(field);
            }

            field = 3;
            if (info.AllocInfo.GetAlloc(field).Open > 0)
            {
                limit3 = info.GetWlimit(field);
                rate3 = info.GetFspeed(field);
            }
            field = 4;
            if (info.AllocInfo.GetAlloc(field).Open > 0)
            {
                limit4 = info.GetWlimit(field);
                rate4 = info.GetFspeed(field);
            }

            field = 5;
            if (info.AllocInfo.GetAlloc(field).Open > 0)
            {
                limit5 = info.GetWlimit(field);
                rate5 = info.GetFspeed(field);
            }
            AssistControl.SetInfo(conf.key, limit1, rate1, limit2, rate2, limit3, rate3, limit4, rate4, limit5, rate5);
        }
        else if (conf.key == "Figure")
        {
            // 人才
            int old_limit = conf_m.GlobalInfos["StudyAgeLimit"];
            // Passes the StudyAgeLimit setting together with the tribe's talent growth.
            AssistControl.SetInfo(conf.key, old_limit, info.GetTalentGrow());
        }
        else if (conf.key == "Onfile")
        {
            // 记录
            ActiveFunc af = conf_m.ActiveFuncs["save_count"];
            AssistControl.SetInfo(conf.key, af.normal_num);
        }
        else
        {
            AssistControl.SetInfo(conf.key);
        }
    }

    private void LoadItems(ref int index, ref float height)
    {
        ShowData(ref index, ref height);
    }
}

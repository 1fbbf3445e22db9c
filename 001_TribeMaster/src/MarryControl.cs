/*
 * Marriage panel. It offers every wife-type FigureItem with a freshly rolled talent and lets the
 * player pick candidates whose need_impact total stays within a budget equal to the tribe's
 * Cimpact Intv. OnShow resets the budget and the selection, rolls talents into _talent_dict, and
 * fills the rows of ListPanel. Each row's toggle adds or removes its id in _choose_set and updates
 * the remaining count. OnConfirmClick adds every chosen figure with its rolled talent. It also
 * raises relation with the figure's tribe when that tribe's social Status is above zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

// 成婚界面
public class MarryControl : FormControl
{
    public Text TotalText;
    public Text SurplusText;
    public Text PromptText;
    public GameObject ListPanel;

    private int _total_count;
    private int _use_count;
    // key是Id
    private HashSet<int> _choose_set;
    /// <summary>
    /// Holds the talent rolled for each FigureItem id on this opening. The value shown in a row is
    /// the one later passed to AddFigure.
    /// </summary>
    private Dictionary<int, int> _talent_dict;

    private void Awake()
    {
        _use_count = 0;
        _total_count = 0;
        _choose_set = new HashSet<int>();
        _talent_dict = new Dictionary<int, int>();
    }

    public void OnConfirmClick()
    {
        ConfManager conf_m = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        foreach(int key in _choose_set)
        {
            FigureItem conf = conf_m.FigureItems[key];
            info.FigureInfo.AddFigure(conf, _talent_dict[key]);
            SocialData data = info.SocialInfo.GetSocial(conf.tribe);
            if (data != null && data.Status > 0)
            {
                data.ChangeRelation(conf.add_relation);
            }
        }
        Close();
    }

    protected override void OnShow()
    {
        base.OnShow();
        PromptText.gameObject.SetActive(false);

        int index = 0;
        BornItem born_conf = null;
        
        _use_count = 0;
        _choose_set.Clear();
        _talent_dict.Clear();

        TribeInfo t_info = StageManager.Instance.TribeInfo;
        ConfManager conf_m = ConfManager.Instance;
        
        _total_count = t_info.Cimpact.Intv;    
        TotalText.text = _total_count.ToString();
        // ChangeUse(0) only refreshes the remaining text, using the new total and zero use.
        ChangeUse(0);

        // 成婚/有血缘
        int fkind = (int)FigureKind.Wife;
        if (conf_m.BornItems.ContainsKey(t_info.Ident))
        {
            born_conf = conf_m.BornItems[t_info.Ident];
        }
        foreach (FigureItem conf in conf_m.FigureItems.Values)
        {
            if (conf.type == fkind)
            {
                // 只取婚配的
                if (born_conf == null)
                {
                    // Without a BornItem for the tribe's Ident, the bounds are 20 and 100.
                    // Otherwise they are talent[0] and talent[1] + 1.
                    _talent_dict[conf.id] = conf_m.Random(20, 100);
                }
                else
                {
                    _talent_dict[conf.id] = conf_m.Random(born_conf.talent[0], born_conf.talent[1] + 1);
                }
                ShowItem(index, conf);
                index++;
            }
        }
    }

    private void ChangeUse(int count)
    {
        _use_count += count;
        SurplusText.text = (_total_count - _use_count).ToString();
    }

    private void ShowPrompt(string info)
    {
        PromptText.text = info;
        PromptText.gameObject.SetActive(true);
    }

    private void ShowItem(int index, FigureItem conf)
    {
        int talent = _talent_dict[conf.id];
        FieldItem conf2 = ConfManager.Instance.FieldItems[conf.field];
        // Rows are taken by child index of ListPanel, so it needs at least as many children as
        // there are wife-type items.
        Transform trans = ListPanel.transform.GetChild(index);
        trans.Find("Text1").GetComponent<Text>().text = conf.name;
        trans.Find("Text2").GetComponent<Text>().text = conf2.name + ":" + talent;
        trans.Find("Text3").GetComponent<Text>().text = conf.need_impact.ToString();

        Toggle toggle = trans.Find("Toggle").GetComponent<Toggle>();
        // Listeners are removed before isOn is reset, so the reset does not run an old handler and
        // change the counts.
        toggle.onValueChanged.RemoveAllListeners();
        toggle.isOn = false;
        toggle.onValueChanged.AddListener((a) => {
            if (!toggle.isOn)
            {
                if (_choose_set.Contains(conf.id))
                {
                    ChangeUse(-conf.need_impact);
                    _choose_set.Remove(conf.id);
                }
                return;
            }
            // A pick over budget is undone by switching the toggle off. That re-enters this
            // handler, but the id is not in the set yet, so nothing changes. Example: with total
            // 10 and 6 used, a need of 5 gives 11 > 10 and is refused, while a need of 4 reaches
            // exactly 10 and is accepted.
            if (_use_count + conf.need_impact > _total_count)
            {
                toggle.isOn = false;
                ShowPrompt(ConfManager.Instance.ShowInfos["MarryError1"]);
                return;
            }
            ChangeUse(conf.need_impact);
            _choose_set.Add(conf.id);
        });
        trans.gameObject.SetActive(true);
    }
}

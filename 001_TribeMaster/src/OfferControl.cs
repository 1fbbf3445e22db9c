/*
 * Lets the player pick offerings up to a quota set by the tribe's fortune, then applies the picked
 * items' effects as temporary effects for the rest of the year. OnShow resets the count and
 * selection, reads the quota and has ListControl fill rows through OnLoadData. ShowItem rebuilds
 * each row's toggle and reselects items remembered from the last confirm while quota remains.
 * Toggle listeners keep _choose_set and _use_count in step through ChangeUse, which also refreshes
 * the remaining-count and reduce texts. OnConfirmClick turns the selection into effects and keeps
 * it in _record_set for the next opening.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using TribeMaster.Conf;
using TribeMaster.Data;

/// 赐字
public class OfferControl : FormControl
{
    public Text TotalText;
    public Text SurplusText;
    public Text PromptText;
    public Text ReduceText;

    public ListControl ListControl;
    public AssistControl AssistControl;

    /// <summary>
    /// _total_count is the quota for this opening and _use_count counts toggles currently on, so
    /// the surplus shown is their difference. For example, a quota of 3 with 1 pick shows 2.
    /// </summary>
    private int _total_count;
    private int _use_count;
    private string _reduce_desc;

    /// 选定
    private HashSet<int> _choose_set;
    /// 已记录
    private HashSet<int> _record_set;

    /* 系统方法 */

    private void Awake()
    {
        _use_count = 0;
        _total_count = 0;

        _choose_set = new HashSet<int>();
        _record_set = new HashSet<int>();

        _reduce_desc = ConfManager.Instance.ShowInfos["OfferPrompt"];
    }

    /* 响应方法 */

    /// 辅助点击
    public void OnAssistClick()
    {
        ConfManager conf = ConfManager.Instance;

        var builder = new StringBuilder();
        var desc = conf.ShowInfos["FortuneOffer"];
        foreach (var item in conf.TribeFortunes)
        {
            // Each tier line starts with a newline, so the text begins with a line break before
            // the first tier.
            builder.Append("\n");
            builder.Append(string.Format(desc, item.down_fortune, item.up_fortune, item.offer_count));
        }

        AssistControl.Show();
        AssistControl.SetInfo("Offer", builder.ToString());
    }

    /// 确认点击
    public void OnConfirmClick()
    {
        // Clearing first means the record holds exactly the ids confirmed now, so an item that was
        // unpicked is not preselected at the next opening.
        _record_set.Clear();

        ConfManager conf = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;

        // The effects last for the days left in the current year. For example, February 1 of a
        // 365-day year gives 333.
        int days = info.TimeManager.GetSurplusDay();
        foreach (int key in _choose_set)
        {
            var item = conf.OfferItem1s[key];
            foreach (var pair in item.effects)
            {
                info.TempInfo.AddTemp(-1, days, pair.Key, pair.Value);
            }

            _record_set.Add(key);
        }

        Close();
    }

    /// 窗口显示
    protected override void OnShow()
    {
        base.OnShow();

        PromptText.gameObject.SetActive(false);

        ConfManager conf = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        _total_count = conf.GetTribeFortune(info.Fortune.Value).offer_count;
        TotalText.text = _total_count.ToString();

        // This reset must come before LoadData, because ShowItem counts each preselected row
        // through ChangeUse(1) on top of this zero.
        _use_count = 0;
        _choose_set.Clear();

        ReduceText.gameObject.SetActive(false);
        ChangeUse(0);

        ListControl.LoadData(OnLoadData);
    }

    /// 更改使用
    private void ChangeUse(int count)
    {
        _use_count += count;
        SurplusText.text = (_total_count - _use_count).ToString();

        ShowReduce();
    }

    /// 提示显示
    private void ShowPrompt(string info)
    {
        PromptText.text = info;
        PromptText.gameObject.SetActive(true);
    }

    /// 减干预显示
    private void ShowReduce()
    {
        int count = _choose_set.Count;
        // This is half the picks, rounded up: 0 gives 0, 1 or 2 give 1, and 3 gives 2.
        count = (count + 1) / 2;
        ReduceText.text = string.Format(_reduce_desc, count);
    }

    /* 列表实现 */

    /// 数据显示
    private void ShowData(ref int index, ref float height)
    {
        ConfManager conf = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        foreach (var item in conf.OfferItem2s)
        {
            // Items with a positive figure_field are listed only if that figure exists in the
            // tribe. Items with zero or less are always listed.
            if (item.figure_field > 0 && !info.FigureInfo.ExistFigure(item.figure_field))
            {
                continue;
            }

            ShowItem(index, item, ref height);
            index++;
        }
    }

    /// 单项显示
    private void ShowItem(int index, OfferItem conf, ref float height)
    {
        Transform trans = ListControl.GetChild(index, "Prefab/OfferItem");
        trans.Find("Text").GetComponent<Text>().text = conf.name;

        Toggle toggle = trans.Find("Toggle").GetComponent<Toggle>();
        // Old listeners are removed before isOn is set, so setting the initial state below fires
        // neither a stale handler nor the new one.
        toggle.onValueChanged.RemoveAllListeners();
        // A remembered item is preselected only while quota is left. Once the quota is full, the
        // remaining remembered items are left unchecked and out of the selection.
        if (_use_count < _total_count && _record_set.Contains(conf.id))
        {
            _choose_set.Add(conf.id);

            toggle.isOn = true;
            ChangeUse(1);
        }
        else
        {
            toggle.isOn = false;
        }

        toggle.onValueChanged.AddListener(delegate(bool flag) {
            if (!toggle.isOn)
            {
                if (_choose_set.Contains(conf.id))
                {
                    _choose_set.Remove(conf.id);
                    ChangeUse(-1);
                }
            }
            else if (_use_count >= _total_count)
            {
                // Switching the toggle back off runs this listener again with isOn false. The id
                // is not in the set, so nothing else changes.
                toggle.isOn = false;
                ShowPrompt(ConfManager.Instance.ShowInfos["OfferError3"]);
            }
            else if (!_choose_set.Contains(conf.id))
            {
                _choose_set.Add(conf.id);
                ChangeUse(1);
            }
        });

        trans.gameObject.SetActive(true);
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }

    /* 回调方法 */

    void OnLoadData(ref int index, ref float height)
    {
        ShowData(ref index, ref height);
    }

}

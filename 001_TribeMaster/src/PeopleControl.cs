/*
 * Shows the tribe's population: a summary of totals for three age bands and, on request, a detail
 * list with one row per age. The summary comes from TribeInfo.GetCount for SectionAges entries 1
 * to 3 and is formatted with two cached texts. The detail list is loaded through ListControl when
 * the detail button opens its panel. Each row adds the FigureInfo counts to the MemberInfo group
 * born in the matching year, and ages with nobody are skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

/// 民口控制
public class PeopleControl : FormControl
{
    public ListControl ListControl;
    public Text TCountText;
    public Text YDivideText;
    public Text YTCountText;
    public Text YSCountText;
    public Text MDivideText;
    public Text MTCountText;
    public Text MSCountText;
    public Text ODivideText;
    public Text OTCountText;
    public Text OSCountText;
    public GameObject ListPanel;

    private string _t_desc;
    private string _s_desc;

    /* 系统方法 */

    private void Awake()
    {
        _t_desc = ConfManager.Instance.ShowInfos["PeopleTDesc"];
        _s_desc = ConfManager.Instance.ShowInfos["PeopleSDesc"];
    }

    /* 响应方法 */

    /// 信息关闭点击
    public void OnInfoCloseClick()
    {
        Close();
    }

    /// 列表关闭点击
    public void OnListCloseClick()
    {
        ListPanel.SetActive(false);
    }

    /// 详细点击
    public void OnDetailClick()
    {
        ListPanel.SetActive(true);
        ListControl.LoadData(OnLoadData);
    }

    /// 窗口显示
    protected override void OnShow()
    {
        base.OnShow();

        // The detail panel starts closed on each opening, and its list is only built when
        // OnDetailClick opens it.
        ListPanel.SetActive(false);

        ShowInfoData();
    }

    /// 信息显示数据
    private void ShowInfoData()
    {
        int tcount = 0;
        int scount = 0, ocount = 0;

        TribeInfo info = StageManager.Instance.TribeInfo;
        TCountText.text = info.TotalCount.ToString();

        SectionAge age = ConfManager.Instance.SectionAges[1];
        // GetCount returns the band total and writes the two sub-counts through ref. The
        // sub-counts are zeroed before each later band so no earlier values carry over.
        tcount = info.GetCount(age, ref scount, ref ocount);
        YDivideText.text = age.down_limit + "~" + age.up_limit;
        YTCountText.text = string.Format(_t_desc, tcount);
        YSCountText.text = string.Format(_s_desc, scount, ocount);

        age = ConfManager.Instance.SectionAges[2];
        scount = 0;
        ocount = 0;
        tcount = info.GetCount(age, ref scount, ref ocount);
        MDivideText.text = age.down_limit + "~" + age.up_limit;
        MTCountText.text = string.Format(_t_desc, tcount);
        MSCountText.text = string.Format(_s_desc, scount, ocount);

        age = ConfManager.Instance.SectionAges[3];
        scount = 0;
        ocount = 0;
        tcount = info.GetCount(age, ref scount, ref ocount);
        ODivideText.text = age.down_limit + "~" + age.up_limit;
        OTCountText.text = string.Format(_t_desc, tcount);
        OSCountText.text = string.Format(_s_desc, scount, ocount);
    }

    /// 列表显示数据
    private void ShowListData(ref int index, ref float height)
    {
        int limit = ConfManager.Instance.GlobalInfos["AgeLimit"];
        // Ages run from 0 to AgeLimit inclusive. The index only advances for ages that produced a
        // row, so the list has no gaps.
        for (int i = 0; i <= limit; i++)
        {
            if (ShowItem(index, i, ref height))
            {
                index++;
            }
        }
    }

    /// 单项显示
    private bool ShowItem(int index, int age, ref float height)
    {
        int mc, fc;
        TribeInfo info = StageManager.Instance.TribeInfo;
        int count = info.FigureInfo.GetCount(age, out mc, out fc);
        // The member group is looked up by birth year. For example, in year 120 an age of 20 reads
        // the group for year 100.
        MemberData member = info.MemberInfo.GetMember(info.TimeManager.CurrentYear - age);
        if (member != null)
        {
            count += member.TotalCount;
            mc += member.MaleCount;
            fc += member.FemaleCount;
        }
        // An age with nobody in either source gets no row and returns false.
        if (count == 0)
        {
            return false;
        }

        Transform trans = ListControl.GetChild(index, "Prefab/PeopleItem");
        trans.Find("Text1").GetComponent<Text>().text = age.ToString();
        trans.Find("Text2").GetComponent<Text>().text = count.ToString();
        trans.Find("Text3").GetComponent<Text>().text = mc.ToString();
        trans.Find("Text4").GetComponent<Text>().text = fc.ToString();

        trans.gameObject.SetActive(true);
        height += trans.GetComponent<RectTransform>().sizeDelta.y;

        return true;
    }

    /* 回调方法 */

    void OnLoadData(ref int index, ref float height)
    {
        ShowListData(ref index, ref height);
    }

}

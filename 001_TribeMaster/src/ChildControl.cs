/*
 * Lets the player pick one of the chief's wives and then a field for a new child. OnShow reads the
 * per-wife child limit and lists the wives. Each wife's button opens a field list that shows, for
 * each field, the talent range a child can get from both parents' talent and the achievement
 * inherit rate. Choosing a field creates the child and links it to both parents. It also logs and
 * announces the birth and refreshes that wife's row, so her button hides once she reaches the
 * limit.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class ChildControl : FormControl
{
    #region 构造方法

    #endregion

    #region 属性变量

    /**
     * 天赋文本对象
     */

    public Text TalentText;

    /**
     * 列表对象
     */

    public GameObject ListPanel;

    /**
     * 列表窗体
     */

    public GameObject ListForm;

    /**
     * 列表控制对象
     */

    public ListControl ListControl;

    /**
     * 提示控制对象
     */

    public NoticeControl NoticeControl;

    /**
     * 人物展示对象
     */

    public FigureControl FigureControl;

    /**
     * 助手控制对象
     */

    public AssistControl AssistControl;

    /**
     * 继承比例
     */

    private float _inherit_rate;

    /**
     * 孩子个数
     */

    private int _child_count;

    #endregion

    #region 方法函数

    #region 面板方法

    /**
     * 初始化
     */

    private void Awake()
    {
        // The limit stays 0 until OnShow reads it. The inherit rate is achievement effect 52 and
        // is read only once.
        _child_count = 0;
        _inherit_rate = GameControl.Instance.AchievManager.GetEffect(52);
    }

    /**
     * 点击关闭按钮监听
     */

    public void OnCloseClick()
    {
        Close();
    }

    /**
     * 点击人物按钮监听
     */

    public void OnFigureClick()
    {
        FigureControl.Show(null);
    }

    /**
     * 点击帮助按钮监听
     */

    public void OnAssistClick()
    {
        AssistControl.Show(null);
        // Fills the Child help text with the child limit and the inherit rate, in that order.
        AssistControl.SetInfo("Child", _child_count, _inherit_rate);
    }

    /**
     * 点击列表关闭按钮监听
     */

    public void OnFieldCloseClick()
    {
        ListForm.SetActive(false);
    }

    protected override void OnShow()
    {
        gameObject.SetActive(true);
        ListForm.SetActive(false);
        // Maximum number of children per wife, read again on every show.
        _child_count = GameControl.Instance.ActiveManager.GetFuncInfo("child_count");
        TalentText.text = ((int)StageManager.Instance.TribeInfo.FigureInfo.GetChief().Fieldv).ToString();
        ShowWifeList();
    }

    protected override void OnHide()
    {
        gameObject.SetActive(false);
    }

    #endregion

    /**
     * 显示领域对话框
     */

    private void ShowField(Transform form, FigureData data)
    {
        ListForm.SetActive(true);
        // The ListControl delegate receives the running index and height. The wife's row and data
        // are captured so that the chosen field can update that row.
        ListControl.LoadData((ref int index, ref float height) =>
        {
            ShowFieldList(ref index, ref height, form, data);
        });
    }

    /**
     * 显示妻子列表
     */

    private void ShowWifeList()
    {
        int index = 0;
        TribeInfo tribe = StageManager.Instance.TribeInfo;
        List<FigureData> list = tribe.FigureInfo.GetFigures((int)FigureKind.Wife);
        foreach(FigureData data in list)
        {
            ShowWifeItem(index, data);
            ++index;
        }
        // Rows are reused by index, so ListPanel needs at least one child per wife. Rows after the
        // last wife are hidden.
        for(int i = index; i < ListPanel.transform.childCount; ++i)
        {
            ListPanel.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /**
     * 显示领域列表
     */

    private void ShowFieldList(ref int index, ref float height, Transform form, FigureData data)
    {
        foreach (FieldItem conf in ConfManager.Instance.FieldItems.Values)
        {
            ShowFieldItem(index, form, data, conf, ref height);
            ++index;
        }
    }

    /**
     * 显示妻子项目
     */

    private void ShowWifeItem(int index, FigureData data)
    {
        Transform form = ListPanel.transform.GetChild(index);
        form.Find("Text1").GetComponent<Text>().text = data.Name;
        Button button = form.Find("Button").GetComponent<Button>();
        // Removing the old listeners first stops a reused row from also firing a handler for an
        // earlier wife.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            ShowField(form, data);
        });
        ShowWifeItem(form, data);
        form.gameObject.SetActive(true);
    }

    /**
     * 显示妻子项目
     */

    private void ShowWifeItem(Transform form, FigureData data)
    {
        form.Find("Text2").GetComponent<Text>().text = data.Childs.Count.ToString();
        form.Find("Text3").GetComponent<Text>().text = _child_count.ToString();        
        Button button = form.Find("Button").GetComponent<Button>();
        // The button hides once this wife's children reach the limit; with a limit of 0 it is
        // always hidden.
        if(data.Childs.Count >= _child_count)
        {
            button.gameObject.SetActive(false);
        }
        else
        {
            button.gameObject.SetActive(true);
        }
    }

    /**
     * 显示领域项目
     */

    private void ShowFieldItem(int index, Transform mother_form, FigureData mother_data, FieldItem field_conf, ref float height)
    {
        ConfManager confm = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        FigureData father_data = info.FigureInfo.GetChief();
        // Example: a father talent of 80 and a mother talent of 60 give 70. With down_rate 80,
        // up_rate 120 and inherit rate 10, min is 70*90/100 = 63 and max is 70*130/100 = 91.
        // Truncation can make the two equal, and then max becomes min + 1.
        float base_value = (father_data.Fieldv + mother_data.Fieldv) / 2f;
        // Rates are looked up by the father's field type, then the mother's field type, then the
        // chosen field.
        ChildCalc calc = confm.ChildCalcs[father_data.Fieldt][mother_data.Fieldt][field_conf.id];
        int min = (int)(base_value * (calc.down_rate + _inherit_rate) / 100);
        int max = (int)(base_value * (calc.up_rate + _inherit_rate) / 100);
        if(max <= min)
        {
            max = min + 1;
        }
        Transform child = ListControl.GetChild(index, "Prefab/ChildItem");
        child.Find("Text1").GetComponent<Text>().text = field_conf.name;
        child.Find("Text2").GetComponent<Text>().text = string.Format(ConfManager.Instance.ShowInfos["SectionDesc"], min, max);
        Button button = child.GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        // min and max are captured, so the talent roll uses the range shown in this row.
        button.onClick.AddListener(() =>
        {
            FigureData child_data = info.FigureInfo.AddFigure(info.TimeManager.CurrentYear, confm.RandPeopleSex(1),
                                                              (int)FigureKind.Child, field_conf.id, confm.Random(min, max));
            // The child's ID is added to both parents and both parent IDs are set on the child, so
            // the family links match in both directions.
            father_data.AddChild(child_data.ID);
            mother_data.AddChild(child_data.ID);
            child_data.SetParent(father_data.ID, mother_data.ID);
            string sexdesc = string.Empty;
            // Sex 0 picks the male wording; any other value picks the female wording.
            if(child_data.Sex == 0)
            {
                sexdesc = confm.ShowInfos["MaleDesc2"];
            }
            else
            {
                sexdesc = confm.ShowInfos["FemaleDesc1"];
            }
            int age = confm.GlobalInfos["StudyAgeLimit"];
            string talent = string.Format(confm.ShowInfos["TalentDesc1"], field_conf.name, (int)child_data.Fieldv);
            info.AppendRecord(string.Format(confm.ShowInfos["BornChildR"], info.Name.Value, mother_data.Name, sexdesc, child_data.Name), true);
            NoticeControl.Show(null);
            NoticeControl.SetContent(string.Format(confm.ShowInfos["BornChildN"], mother_data.Name, sexdesc, child_data.Name, talent, age));
            ListForm.SetActive(false);
            // Refreshing only this wife's row updates her child count and may hide her button.
            ShowWifeItem(mother_form, mother_data);
        });
        child.gameObject.SetActive(true);
        // height sums the row heights for the ListControl caller.
        height += child.GetComponent<RectTransform>().sizeDelta.y;
    }

    #endregion
}

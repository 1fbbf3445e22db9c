/*
 * Succession panel. It lists tribe members whose age falls within the SectionAges entry at 2 and,
 * after confirmation, makes the chosen one chief. Age is the current year minus the birth year.
 * Rows are sorted, and clicking one opens VerifyControl, whose confirm action runs ChoseHandle.
 * ChoseHandle demotes the old household, promotes the heir and the heir's children, halves Cimpact
 * and resets the oddity record, then closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

// 承袭界面
public class InheritControl : FormControl
{
    public ListControl ListControl;
    public VerifyControl VerifyControl;

    protected override void OnShow()
    {
        base.OnShow();
        ListControl.LoadData(LoadItems);
    }

    private void ShowData(ref int index, ref float height)
    {
        List<FigureData> figures = new List<FigureData>();
        TribeInfo info = StageManager.Instance.TribeInfo;

        int now = info.TimeManager.CurrentYear;
        SectionAge section = ConfManager.Instance.SectionAges[2];
        int age;
        foreach (FigureData figure in info.FigureInfo.FigureDict.Values)
        {
            age = now - figure.Birth;
            // Both limits are inclusive. With limits 16 and 50, a figure born in year 100
            // qualifies from year 116 through year 150.
            if (age >= section.down_limit && age <= section.up_limit)
            {
                figures.Add(figure);
            }
        }

        // 首领优先，ID效率
        figures.Sort(delegate (FigureData x, FigureData y)
        {
            // Orders by Type ascending, then by ID ascending.
            if (x.Type < y.Type)
            {
                return -1;
            }
            else if (x.Type > y.Type)
            {
                return 1;
            }
            else
            {
                if (x.ID < y.ID)
                {
                    return -1;
                }
                else
                {
                    return x.ID > y.ID ? 1 : 0;
                }
            }
        });

        foreach (FigureData figure in figures)
        {
            ShowItem(index, figure, ref height);
            index++;
        }
    }

    private void ShowItem(int index, FigureData data, ref float height)
    {
        ConfManager conf_m = ConfManager.Instance;
        int now = StageManager.Instance.TimeManager.CurrentYear;
        Transform trans = ListControl.GetChild(index, "Prefab/InheritItem");
        trans.Find("Text1").GetComponent<Text>().text = data.Name;
        trans.Find("Text2").GetComponent<Text>().text = conf_m.FigureTypes[data.Type].name;
        trans.Find("Text3").GetComponent<Text>().text = (now - data.Birth).ToString();
        // If Fieldt has no FieldItems entry, the row shows TalentDesc2 instead of a field name and
        // value. Fieldv is truncated to int for display.
        if (conf_m.FieldItems.ContainsKey(data.Fieldt))
        {
            trans.Find("Text4").GetComponent<Text>().text = string.Format(conf_m.ShowInfos["TalentDesc1"], conf_m.FieldItems[data.Fieldt].name, (int)data.Fieldv);
        }
        else
        {
            trans.Find("Text4").GetComponent<Text>().text = conf_m.ShowInfos["TalentDesc2"];
        }

        Button button = trans.GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => {
            VerifyHandle(data);
        });

        trans.gameObject.SetActive(true);
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }

    private void VerifyHandle(FigureData data)
    {
        VerifyControl.Show(null);
        VerifyControl.SetContent(ConfManager.Instance.ShowInfos["InheritVerify"]);
        VerifyControl.SetConfirm(() => {
            ChoseHandle(data);
        });
    }

    private void ChoseHandle(FigureData data)
    {
        TribeInfo info = StageManager.Instance.TribeInfo;
        FigureData chief = info.FigureInfo.GetChief();
        // With no chief present, nobody is demoted; the chosen figure is simply promoted below.
        if (chief != null)
        {
            foreach (FigureData figure in info.FigureInfo.FigureDict.Values)
            {
                // Only wives and children become ordinary people; other kinds keep their type. If
                // the heir is currently a Child, it passes through People here and becomes Chief
                // further down.
                switch ((FigureKind)figure.Type)
                {
                    case FigureKind.Wife:
                    case FigureKind.Child:
                        figure.ChangeType((int)FigureKind.People);
                        break;
                }
            }
            chief.ChangeType((int)FigureKind.Past);
        }

        FigureData child;
        // Each id in the heir's Childs that still resolves to a figure becomes a Child. Ids with
        // no figure are skipped.
        foreach(int key in data.Childs)
        {
            child = info.FigureInfo.GetFigure(key);
            if (child != null)
            {
                child.ChangeType((int)FigureKind.Child);
            }
        }
        data.ChangeType((int)FigureKind.Chief);
        // Subtracting half the current value halves Cimpact.
        info.Cimpact.Change(-(info.Cimpact.Value / 2));

        // 记录恢复
        info.RecordInfo.ResetOddity();
        Close();
    }

    private void LoadItems(ref int index, ref float height)
    {
        ShowData(ref index, ref height);
    }
}

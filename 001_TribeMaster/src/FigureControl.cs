/*
 * Shows the tribe's figures in a list form. On show, ListControl.LoadData is given OnLoadList,
 * which gathers every figure from FigureDict, orders them and fills one list item per figure,
 * advancing the shared index and adding each item's height through ref. The assist button opens
 * AssistControl with the configured StudyAgeLimit and the tribe's talent growth.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;
using System.Collections.Generic;

public class FigureControl : FormControl
{
    public ListControl ListControl;
    public AssistControl AssistControl;
    public void OnCloseClick()
    {
        Close();
    }

    public void OnAssistClick()
    {
        int age = ConfManager.Instance.GlobalInfos["StudyAgeLimit"];
        AssistControl.Show(null);
        AssistControl.SetInfo("Figure", age, StageManager.Instance.TribeInfo.GetTalentGrow());
    }

    protected override void OnShow()
    {
        base.OnShow();

        ListControl.LoadData(OnLoadList);
    }

    private void ShowData(ref int index, ref float height)
    {
        // Copied into a list because dictionary values have no defined order to sort in place.
        List<FigureData> list = new List<FigureData>();
        foreach (FigureData save in StageManager.Instance.TribeInfo.FigureInfo.FigureDict.Values)
        {
            list.Add(save);
        }

        ConfManager conf_manager = ConfManager.Instance;
        // Orders by the configured sort value of each figure's type, with ties broken by ascending
        // ID.
        list.Sort(delegate(FigureData x, FigureData y)
        {
            // FigureTypes must contain every figure's Type, or the lookup throws during sorting.
            int sortx = conf_manager.FigureTypes[x.Type].sort;
            int sorty = conf_manager.FigureTypes[y.Type].sort;
            if (sortx < sorty)
            {
                return -1;
            }
            else if (sortx > sorty)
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
                    return 1;
                }
            }
        });

        foreach (FigureData data in list)
        {
            ShowItem(index, data, ref height);
            ++index;
        }
    }

    private void ShowItem(int index, FigureData data, ref float height)
    {
        ConfManager conf_manager = ConfManager.Instance;
        int year = StageManager.Instance.TimeManager.CurrentYear;

        Transform item = ListControl.GetChild(index, "Prefab/FigureItem");
        item.Find("Text1").GetComponent<Text>().text = data.Name;
        item.Find("Text2").GetComponent<Text>().text = conf_manager.FigureTypes[data.Type].name;
        // Age is the current year minus the birth year; for example, year 120 and birth 95 show
        // 25.
        item.Find("Text3").GetComponent<Text>().text = (year - data.Birth).ToString();
        if (conf_manager.FieldItems.ContainsKey(data.Fieldt))
        {
            // A known talent field shows TalentDesc1 with the field name and Fieldv cut to an int;
            // any other Fieldt shows TalentDesc2.
            item.Find("Text4").GetComponent<Text>().text = string.Format(conf_manager.ShowInfos["TalentDesc1"], conf_manager.FieldItems[data.Fieldt].name, (int)data.Fieldv);
        }
        else
        {
            item.Find("Text4").GetComponent<Text>().text = conf_manager.ShowInfos["TalentDesc2"];
        }

        item.gameObject.SetActive(true);
        // The running total goes back to the caller through ref, one item height per figure.
        height += item.GetComponent<RectTransform>().sizeDelta.y;
    }

    private void OnLoadList(ref int index, ref float height)
    {
        ShowData(ref index, ref height);
    }
}

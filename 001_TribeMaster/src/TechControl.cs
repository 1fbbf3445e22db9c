/*
 * Lists every technology the tribe has gained, ordered by ID, with its name, field name and
 * description from configuration, and shows EmptyText when no row is added. Rows are filled
 * through ListControl.LoadData, which calls LoadList with a running index and height.
 */
using System;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;
using TribeMaster.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TechControl : FormControl {

    public Text EmptyText;

    public ListControl ListControl;

    //------------------------------------------------------------------//

    public void OnCloseClick() { 
        Close();
    }

    //------------------------------------------------------------------//

    protected override void OnShow() {
        base.OnShow();

        ListControl.LoadData(LoadList);
    }

    private void ShowData(ref int index,ref float height) { 
        var list = new List<TechData>();
        var dict = StageManager.Instance.TribeInfo.TechInfo.TechDict;
        foreach(var data in dict.Values) { 
            list.Add(data);
        }
        // Sorting by ascending ID makes the row order independent of the dictionary's enumeration
        // order.
        list.Sort((TechData x, TechData y) => {
            return x.ID < y.ID ? -1 : 1;
        });

        foreach(var data in list) {
            ShowItem(index, data, ref height);
            index ++;
        }
        // The empty notice shows only when index is still 0 here, that is, when no row was added
        // and the count started from zero.
        EmptyText.gameObject.SetActive(index == 0);
    }

    private void ShowItem(int index,TechData data,ref float height) {
        var item_panel = ListControl.GetChild(index,"Prefab/TechItem");

        var conf_manager = ConfManager.Instance;

        var tech_conf = conf_manager.FieldTech1s[data.ID];

        item_panel.Find("Text1").GetComponent<Text>().text = tech_conf.name;
        item_panel.Find("Text2").GetComponent<Text>().text = conf_manager.FieldItems[data.Field].name;
        item_panel.Find("Text3").GetComponent<Text>().text = tech_conf.desc;
        item_panel.gameObject.SetActive(true);
        height += item_panel.GetComponent<RectTransform>().sizeDelta.y;
    }

    private void LoadList(ref int index, ref float height) {
        ShowData(ref index,ref height);
    }

}

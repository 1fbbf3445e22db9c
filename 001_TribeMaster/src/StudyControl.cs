/*
 * Lists the tribe's current research, one row per field that has both a nonzero study speed and a
 * tech being studied. Rows are filled through ListControl.LoadData, which calls LoadList with a
 * running row index and total height that each row advances.
 */
using System;
using TribeMaster.Base;
using TribeMaster.Conf;
using TribeMaster.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StudyControl : FormControl {

    public ListControl ListControl;

    public AssistControl AssistControl;

    //---------- 资源 ----------
    private string _study_desc1;
    private string _study_desc2;
    private string _study_desc3;

	//------------------------------------------------------------------//

	void Awake() {
        // The three row text templates are read from ShowInfos once, in Awake.
        _study_desc1 = ConfManager.Instance.ShowInfos["StudyDesc1"];
        _study_desc2 = ConfManager.Instance.ShowInfos["StudyDesc2"];
        _study_desc3 = ConfManager.Instance.ShowInfos["StudyDesc3"];
    }

    public void OnCloseClick() { 
        Close();
    }

    public void OnAssistClick() {
        AssistControl.Show(null);
        AssistControl.SetInfo("Study");
    }

	//------------------------------------------------------------------//

    protected override void OnShow() {
        base.OnShow();

        ListControl.LoadData(LoadList);
    }

    private void ShowData(ref int index,ref float height) { 
        var figure_info = StageManager.Instance.TribeInfo.FigureInfo;
        foreach(var item in ConfManager.Instance.FieldItems.Values) { 
            float speed = figure_info.GetStudySpeed(item.id);
            float point = figure_info.GetStudyPoint(item.id);
            var tech_conf = figure_info.GetStudyTech(item.id);
            // Skipping a zero speed here also keeps the cost division in ShowItem from dividing by
            // zero.
            if(speed == 0 || tech_conf == null) {
                continue;
            }
            ShowItem(index,item,tech_conf,point,speed,ref height);
            index ++;
        }
    }

    private void ShowItem(int index,FieldItem item_conf,FieldTech tech_conf,float point,float speed,ref float height) { 
        int expend = StageManager.Instance.TribeInfo.GetTechExpend(tech_conf);
        // Days left is the remaining points divided by speed, rounded up: expend 100, point 30 and
        // speed 15 give 70 / 15 = 4.67, shown as 5.
        int cost = (int)Math.Ceiling((expend - point) / speed);

        var item_panel = ListControl.GetChild(index, "Prefab/StudyItem");
        item_panel.Find("Text1").GetComponent<Text>().text = string.Format(_study_desc1,item_conf.name,tech_conf.name);
        item_panel.Find("Text2").GetComponent<Text>().text = string.Format(_study_desc2,cost);
        item_panel.Find("Text3").GetComponent<Text>().text = string.Format(_study_desc3,point,expend,speed);
        item_panel.gameObject.SetActive(true);
        // Each shown row's height is added to the running total passed back through height.
        height += item_panel.GetComponent<RectTransform>().sizeDelta.y;
    }

    private void LoadList(ref int index, ref float height) {
        ShowData(ref index, ref height);
    }

}

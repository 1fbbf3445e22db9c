/*
 * Drives the stage's text panels: tribe name, year, count and food figures, stats, contact and
 * author lines, plus a spinning loading image under a shade panel. The record log is kept per year
 * in _record_dict and shown in RecordText. Date-stamped entries are appended as they come, and
 * each new year heading rebuilds the text from only the most recent years. Init clears the
 * displayed log and hides the shade.
 */
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;
using TribeMaster.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ViewControl : MonoBehaviour {

    /// <summary>
    /// Rotation speed of LoadImage, in degrees per second, while the shade is visible.
    /// </summary>
    public float LoadSpeed = 20f;

    //---------- 日志 ----------
    public Text NameText;
    public Text YearText;
    public Text CountText;
    public Text ObtfoodText;
    public Text UsefoodText;
    public Text RecordText;

    //---------- 统计 ----------
    public Text FortuneText;
    public Text TimpactText;
    public Text CimpactText;
    public Text ReputeText;
    public Text PhysicText;
    public Text WisdomText;
    public Text PowerText;

    //---------- 联系 ----------
    public Text ContactText;

    //---------- 作者 ----------
    public Text AuthorText;

    //---------- 资源 ----------
    public GameObject LoadImage;

    public GameObject FoodPanel;

    public GameObject ShadePanel;

    public GameObject AuthorPanel;

    //---------- 变量 ----------
    private Dictionary<int,System.Text.StringBuilder> _record_dict;

    //------------------------------------------------------------------//

    void Awake() {
        RefreshWork(false);
        // Maps a year to the record text written during it; entries are only ever appended.
        _record_dict = new Dictionary<int, System.Text.StringBuilder>();
    }

    void Update() { 
        if(ShadePanel.activeSelf) {
            LoadImage.transform.Rotate(0,0,Time.deltaTime * LoadSpeed);
        }
    }

    //------------------------------------------------------------------//

    public void Init() {
        RecordText.text = string.Empty;

        RefreshWork(false);

        //联系
        ContactText.text = string.Format(ConfManager.Instance.ShowInfos["ContactDesc"],InfoControl.Instance.QqGroup);

        //作者
        AuthorText.text = ConfManager.Instance.ShowInfos["AgentDesc"];
    }

    public void RefreshName(string name) {
        NameText.text = name + ConfManager.Instance.ShowInfos["Tribe"];
    }

    public void RefreshYear(int year) {
        // A year with an entry in ShowYears is shown by that label, and otherwise as the plain
        // number.
        if(ConfManager.Instance.ShowYears.ContainsKey(year)) { 
            YearText.text = string.Format(ConfManager.Instance.ShowInfos["YearDesc"],ConfManager.Instance.ShowYears[year]);
        } else { 
            YearText.text = string.Format(ConfManager.Instance.ShowInfos["YearDesc"],year);
        }
    }

    public void RefreshCount(int count) {
        CountText.text = string.Format(ConfManager.Instance.ShowInfos["CountDesc"],count);
    }

    public void RefreshObtfood(int value) {
        ObtfoodText.text = string.Format(ConfManager.Instance.ShowInfos["ObtfoodDesc"],value);
    }

    public void RefreshUsefood(int value) {
        UsefoodText.text = string.Format(ConfManager.Instance.ShowInfos["UsefoodDesc"],value);
    }

    public void AppendRecord(int year) { 
        // Keeps the log to the last limit years: with limit 3 and year 10, years 8, 9 and 10 are
        // shown.
        int limit = ConfManager.Instance.GlobalInfos["RecordYearLimit"];
        var year_builder = new System.Text.StringBuilder();
        var record_builder = new System.Text.StringBuilder();

        // The heading is copied from YearText, so RefreshYear should already show this year before
        // this call.
        year_builder.Append("\n\n\n");
        year_builder.Append(YearText.text);

        if(!_record_dict.ContainsKey(year)) { 
            _record_dict[year] = new System.Text.StringBuilder();
        }
        _record_dict[year].Append(year_builder);

        // Years missing from the dictionary are skipped; older years stay stored but are no longer
        // shown.
        for(int i = year - limit + 1;i <= year;i ++) { 
            if(_record_dict.ContainsKey(i)) { 
                record_builder.Append(_record_dict[i]);
            }
        }

        RecordText.text = record_builder.ToString();
    }

    public void AppendRecord(string data,bool flag) {
        string result;
        var time_manager = StageManager.Instance.TimeManager;

        // With flag set, the entry starts on a new line with the month and day, each looked up in
        // ShowDates and formatted by DateDesc; otherwise the text is appended as given.
        if(flag) {
            var conf_manager = ConfManager.Instance;
            result = "\n" + string.Format(conf_manager.ShowInfos["DateDesc"],conf_manager.ShowDates[time_manager.CurrentMonth],conf_manager.ShowDates[time_manager.CurrentDay]) + data;
        } else {
            result = data;
        }

        if(!_record_dict.ContainsKey(time_manager.CurrentYear)) {
            _record_dict[time_manager.CurrentYear] = new System.Text.StringBuilder();
        }
        _record_dict[time_manager.CurrentYear].Append(result);

        // RecordText is extended directly instead of being rebuilt, so older years drop off only
        // at the next year heading.
        RecordText.text += result;
    }

    public void RefreshFortune(int value) {
        FortuneText.text = value.ToString();
    }

    public void RefreshTimpact(int value) {
        TimpactText.text = value.ToString();
    }

    public void RefreshCimpact(int value) {
        CimpactText.text = value.ToString();
    }

    public void RefreshRepute(int value) {
        ReputeText.text = value.ToString();
    }

    public void RefreshPhysic(int value) {
        PhysicText.text = value.ToString();
    }

    public void RefreshWisdom(int value) {
        WisdomText.text = value.ToString();
    }

    public void RefreshPower(int value) {
        PowerText.text = value.ToString();
    }

    /// <summary>
    /// Showing the shade also makes Update spin the loading image.
    /// </summary>
    public void RefreshWork(bool flag) {
        ShadePanel.SetActive(flag);
    }

    public void RefreshAuthor(bool flag) {
        AuthorPanel.SetActive(flag);
    }

}

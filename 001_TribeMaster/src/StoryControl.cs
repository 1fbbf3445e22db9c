/*
 * Plays the flood ending: while the form is shown, a coroutine types out lines from the
 * EndingFloods table one per second, and the OK button builds the closing text from a computed
 * legend or from the tribe-destroyed template. Closing the finish dialog ends the stage with
 * EndingType.Flood and the legend id, or -1 when there is no legend. Hiding the form stops the
 * coroutine and clears the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TribeMaster.Base;
using TribeMaster.Conf;
using TribeMaster.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Wind.Advertisements;

public class StoryControl : FormControl {

    public Text ContentText;

    public FinishControl FinishControl;

    /// <summary>
    /// Handle of the running TalkThread, kept so OnHide can stop it; null when none is running.
    /// </summary>
    private Coroutine _talk_coroutine;

    //------------------------------------------------------------------//

    void Awake() {
        _talk_coroutine = null;
    }

    public void OnOKClick() {
        string desc = string.Empty;

        var conf_manager = ConfManager.Instance;

        string city = conf_manager.RandCityName();
        string person = conf_manager.RandPersonName();

        var tribe = StageManager.Instance.TribeInfo;
        var legend_conf = GameControl.Instance.LegendManager.CalcLegend(tribe);
        // With no legend, the TribeDestory template receives person, city and the tribe name three
        // times; a legend's own desc receives the name twice.
        if(legend_conf == null) { 
            desc = string.Format(conf_manager.ShowInfos["TribeDestory"],person,city,tribe.Name.Value,tribe.Name.Value,tribe.Name.Value);
        } else { 
            desc = string.Format(legend_conf.desc,person,city,tribe.Name.Value,tribe.Name.Value);
        }

        FinishControl.Show(()=>{ 
            OnFinishClick(legend_conf);
        });
        FinishControl.SetContent(desc).PlaySound("ui_work");
    }

    public void OnFinishClick(LegendItem legend_conf) { 
        Close();
        if(legend_conf != null) { 
            StageManager.Instance.HandleEnd(EndingType.Flood,legend_conf.id);
        } else { 
            StageManager.Instance.HandleEnd(EndingType.Flood,-1);
        }
    }

    //------------------------------------------------------------------//

    protected override void OnShow() {
        base.gameObject.SetActive(true);

        ContentText.text = string.Empty;
        _talk_coroutine = StartCoroutine(TalkThread());
    }

    protected override void OnHide() {
        base.gameObject.SetActive(false);

        ContentText.text = string.Empty;
        if(_talk_coroutine != null) { 
            StopCoroutine(_talk_coroutine);
            _talk_coroutine = null;
        }
    }

    //------------------------------------------------------------------//

    IEnumerator TalkThread() {
        var wait = new WaitForSeconds(1f);

        var conf_manager = ConfManager.Instance;
        var tribe = StageManager.Instance.TribeInfo;

        // Figure lists are fetched once per figure type before any line is played, and every step
        // reuses them.
        var dict = new Dictionary<int,List<FigureData>>();
        foreach(int type in conf_manager.FigureTypes.Keys) { 
            dict[type] = tribe.FigureInfo.GetFigures(type);
        }

        List<FigureData> figures = null;
        int step = 1;
        // Steps are read from 1 upward and stop at the first missing key, so with steps 1, 2 and 4
        // configured, step 4 is never played.
        while(conf_manager.EndingFloods.ContainsKey(step)) { 
            var list = conf_manager.EndingFloods[step];
            foreach(var conf in list) { 
                if(conf.type > 0) { 
                    figures = dict[conf.type];
                    // A negative limit plays the line once per figure of the type; otherwise only
                    // the first limit figures are used, so a limit of 3 with 2 figures gives 2
                    // lines.
                    if(conf.limit < 0) {
                        foreach(var figure in figures) {
                            AppendContent(string.Format(conf.talk,figure.Name));
                            yield return wait;
                        }
                    } else {
                        for(int i = 0;i < conf.limit;i++) { 
                            if(i >= figures.Count) {
                                break;
                            }
                            AppendContent(string.Format(conf.talk,figures[i].Name));
                            yield return wait;
                        }
                    }
                } else if(conf.type < 0) {
                    for(int i = 0;i < conf.limit;i++) { 
                        AppendContent(conf.talk);
                        yield return wait;
                    }
                } else {
                    for(int i = 0;i < conf.limit;i++) { 
                        AppendContent(string.Format(conf.talk,tribe.Name.Value));
                        yield return wait;
                    }
                }
            }
            step ++;
        }
    }

    //------------------------------------------------------------------//

    private void AppendContent(string msg) {
        ContentText.text += msg;
    }

}

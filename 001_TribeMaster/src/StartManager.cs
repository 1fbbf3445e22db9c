/*
 * Handles the title screen buttons: each plays a click sound and then opens a sub-panel, opens a
 * link or selects a game mode through GameControl. Story and culture modes first show a
 * confirmation dialog when the guide manager's CheckMode is true for that mode; confirming saves
 * the mode and then starts it. Starting either of these modes resumes a saved game when one loads
 * and decodes, and otherwise opens the create view.
 */
using System;
using System.Collections;
using DG.Tweening;
using LitJson;
using TribeMaster.Base;
using TribeMaster.Conf;
using TribeMaster.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Wind.Advertisements.Android;

public class StartManager : MonoBehaviour {

    public static StartManager Instance;

    public GameObject Button1Panel;

    public GameObject Button2Panel;

    public AchievControl AchievControl;

    public LegendControl LegendControl;

    public VerifyControl VerifyControl;

    //------------------------------------------------------------------//

    void Awake() {
        // Instance is set in Awake so other scripts can reach this manager; Button1Panel starts
        // hidden and Button2Panel visible.
        Instance = this;

        Button1Panel.SetActive(false);
        Button2Panel.SetActive(true);
    }

    //---------- 物语模式 ----------
    public void OnStotyClick() { 
        const int mode = 1;
        var guide_manager = GameControl.Instance.GuideManager;
        if(!guide_manager.CheckMode(mode)) { 
            StartStory();
            return;
        }
        // SetConfirm runs after Show, and VerifyControl clears every button listener when it
        // hides, so this callback lasts only for this opening of the dialog.
        VerifyControl.Show(null);
        VerifyControl.SetConfirm(()=>{ 
            guide_manager.SaveMode(mode);
            StartStory();
        });
        VerifyControl.SetContent(ConfManager.Instance.ModeItems[mode].suggest);
    }

    //---------- 文化模式 ----------
    public void OnCultrueClick() { 
        const int mode = 2;
        var guide_manager = GameControl.Instance.GuideManager;
        if(!guide_manager.CheckMode(mode)) { 
            StartCultrue();
            return;
        }
        VerifyControl.Show(null);
        VerifyControl.SetConfirm(()=>{ 
            guide_manager.SaveMode(mode);
            StartCultrue();
        });
        VerifyControl.SetContent(ConfManager.Instance.ModeItems[mode].suggest);
    }

    //---------- 无尽模式 ----------
    public void OnEndlessClick() { 
        SoundControl.Instance.PlayEffect("ui_btn2");
        GameControl.Instance.SetMode(GameMode.Endless);
    }

    //---------- 记录 ----------
    public void OnAchievClick() { 
        SoundControl.Instance.PlayEffect("ui_btn1");
        AchievControl.Show(null);
    }

    //---------- 传说 ----------
    public void OnLegendClick() { 
        SoundControl.Instance.PlayEffect("ui_btn1");
        LegendControl.Show(null);
    }

    //---------- 论坛 ----------
    public void OnForumClick() { 
        SoundControl.Instance.PlayEffect("ui_btn1");

        Application.OpenURL(InfoControl.Instance.FrmUrl);
    }

    //---------- 兑换 ----------
    public void OnRedeemClick() {
        SoundControl.Instance.PlayEffect("ui_btn1");

        // With no Control on ChnlHandler, redeem does nothing beyond the sound.
        if(ChnlHandler.Instance.Control != null) {
            ChnlHandler.Instance.Control.ShowRedeem();
        }
    }

    //------------------------------------------------------------------//

    private void InitData() {
        //--- 尝试加载 ---//
        try {
            string data = GameControl.Instance.DataManager.LoadGame();
            // A null save, or text that does not decode to a Hashtable, falls through to the
            // create view below, as does any exception once it is logged.
            if(data != null) {
                Hashtable table = MiniJson.jsonDecode(data) as Hashtable;
                if(table != null) {
                    GameControl.Instance.ChangeView(GameView.Stage,table);
                    return;
                }
            }
        } catch(Exception e) {
            Debug.LogError(e.Message);
        }
        // The advert type reaches ChangeView as an int.
        GameControl.Instance.ChangeView(GameView.Create,(int)AdvertType.None);
    }

    private void StartStory() {
        SoundControl.Instance.PlayEffect("ui_btn2");

        GameControl.Instance.SetMode(GameMode.Story);
        InitData();
    }

    private void StartCultrue() {
        SoundControl.Instance.PlayEffect("ui_btn2");

        GameControl.Instance.SetMode(GameMode.Culture);
        InitData();
    }

}

/*
 * Shows the current and newest version strings from InfoControl when opened. The update button
 * opens the update link when InfoControl reports that an update is needed, and otherwise reveals a
 * prompt that Awake hid.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class VersionControl : FormControl {

    public Text NowText;
    public Text NewText;

    public Text PromptText;

    private UnityAction _close_event;

    //------------------------------------------------------------------//

    void Awake() { 
        PromptText.gameObject.SetActive(false);
    }

    //------------------------------------------------------------------//

    protected override void OnShow() {
        base.gameObject.SetActive(true);

        // The version texts are read again each time the form is shown.
        NowText.text = InfoControl.Instance.VerNow;
        NewText.text = InfoControl.Instance.VerNew;
    }

    protected override void OnHide() {
        base.gameObject.SetActive(false);
    }

    //------------------------------------------------------------------//

    public void OnCloseClick() { 
        Close();
    }

    public void OnUpdateClick() { 
        if(InfoControl.Instance.NeedUpd) {
            Application.OpenURL(InfoControl.Instance.UpdUrl);
            return;
        }
        PromptText.gameObject.SetActive(true);
    }

}

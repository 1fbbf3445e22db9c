/*
 * Confirmation dialog whose buttons both close it; SetConfirm adds an extra callback to the
 * confirm button. OnShow attaches Close to both buttons and OnHide removes every listener, so
 * callbacks never carry over between openings. The setters return the dialog so calls can be
 * chained.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class VerifyControl : FormControl {

    public Text TitleText;

    public Text ContentText;

    public Button CancelButton;
    public Button ConfirmButton;

    //------------------------------------------------------------------//

    void Awake() { 
        ResetPanel();
    }

    void ResetPanel() { 
        CancelButton.onClick.RemoveAllListeners();
        ConfirmButton.onClick.RemoveAllListeners();
    }

    //------------------------------------------------------------------//

    protected override void OnShow() {
        base.gameObject.SetActive(true);

        CancelButton.onClick.AddListener(Close);
        ConfirmButton.onClick.AddListener(Close);
    }

    protected override void OnHide() {
        base.gameObject.SetActive(false);

        ResetPanel();
    }

    //------------------------------------------------------------------//

    public VerifyControl PlaySound(string sound) {
        SoundControl.Instance.PlayEffect(sound);

        return this;
    }

    public VerifyControl SetTitle(string info) {
        TitleText.text = info;
        return this;
    }

    public VerifyControl SetContent(string info) {
        ContentText.text = info;
        return this;
    }

    /// <summary>
    /// Listeners added here are cleared when the dialog hides, so each opening needs its own call.
    /// </summary>
    public VerifyControl SetConfirm(UnityAction call) { 
        ConfirmButton.onClick.AddListener(call);
        return this;
    }

}

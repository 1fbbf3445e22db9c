/*
 * Settings panel with music and effect switches bound to SoundControl. Showing it copies the
 * current settings into the toggles and labels. Each later toggle change writes the setting and
 * refreshes both labels.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;

// 设置界面
public class SetupControl : FormControl
{
    public Toggle MusicToggle;
    public Toggle EffectToggle;
    public Text MusicText;
    public Text EffectText;

    public void OnCloseClick()
    {
        Close();
    }

    protected override void OnShow()
    {
        base.OnShow();
        SoundControl sound = SoundControl.Instance;
        // Listeners are removed before isOn is set, so showing the saved switches does not write them back.
        MusicToggle.onValueChanged.RemoveAllListeners();
        EffectToggle.onValueChanged.RemoveAllListeners();
        MusicToggle.isOn = sound.Music;
        EffectToggle.isOn = sound.Effect;
        MusicToggle.onValueChanged.AddListener((a) => {
            sound.Music = a;
            ShowData();
        });
        EffectToggle.onValueChanged.AddListener((a) => {
            sound.Effect = a;
            ShowData();
        });
        ShowData();
    }

    private void ShowData()
    {
        var infos = ConfManager.Instance.ShowInfos;
        // The labels read SoundControl back, not the toggles, so they show the stored setting.
        MusicText.text = infos[SoundControl.Instance.Music ? "SwitchOn" : "SwitchOff"];
        EffectText.text = infos[SoundControl.Instance.Effect ? "SwitchOn" : "SwitchOff"];
    }
}

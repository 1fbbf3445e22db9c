/*
 * Notice popup configured by chaining setters that each return the same panel. SetClose shows a
 * countdown text and starts DownTimer, passing TimerUpdate for the text and a callback that hides
 * the panel and then runs the given action. Hiding resets the title to NoticeTitle, hides the
 * countdown and stops the timer before the next notice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TribeMaster.Conf;

// 通知界面
public class NoticeControl : FormControl
{
    public Text TitleText;
    public Text ContentText;
    public Text CloseText;
    public DownTimer DownTimer;

    private string _close_str;
    private void Awake()
    {
        ResetPanel();
        // The close format is read once here and reused for every countdown.
        _close_str = ConfManager.Instance.ShowInfos["PopupClose"];
    }

    // 重置面板
    private void ResetPanel()
    {
        CloseText.gameObject.SetActive(false);
        TitleText.text = ConfManager.Instance.ShowInfos["NoticeTitle"];
        DownTimer.StopTimer();
    }

    // 计时器更新
    private void TimerUpdate()
    {
        CloseText.text = string.Format(_close_str, DownTimer.RestTime);
    }

    public void OnOKClick()
    {
        Close();
    }

    protected override void OnShow()
    {
        this.gameObject.SetActive(true);
    }

    protected override void OnHide()
    {
        this.gameObject.SetActive(false);
        ResetPanel();
    }

    // 播放声音
    public NoticeControl PlaySound(string sound)
    {
        SoundControl.Instance.PlayEffect(sound);
        return this;
    }

    // 设置标题
    public NoticeControl SetTitle(string info)
    {
        TitleText.text = info;
        return this;
    }

    // 设置内容
    public NoticeControl SetContent(string info)
    {
        ContentText.text = info;
        return this;
    }

    // 设置关闭
    public NoticeControl SetClose(UnityAction call, int time = 5)
    {
        CloseText.gameObject.SetActive(true);
        // time defaults to 5. call runs after Hide, once the panel is hidden.
        DownTimer.StartTimer(time, TimerUpdate, () => { Hide(); call(); });
        return this;
    }
}

/*
 * Builds a popup through chained calls. StartShow clears earlier buttons and the timer, and the
 * Set methods fill the title, content, prompt and an optional countdown close. AddButton appends
 * pooled buttons, and FinishShow grows the panel to fit them. _button_index and _button_height are
 * the state shared between AddButton and FinishShow, so FinishShow must come after the last
 * AddButton. Hiding resets the panel again.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;

/// 弹窗控制
public class PopupControl : FormControl
{
    public float DefaultHeight;
    public float DefaultYPoint;

    public Text TitleText;
    public Text ContentText;
    public Text PromptText;
    public Text CloseText;

    public DownTimer DownTimer;
    public ListControl ListControl;

    private int _button_index;
    private float _button_height;

    private string _head_str;
    private string _close_str;

    /* 系统方法 */

    private void Awake()
    {
        ResetPanel();

        _button_index = 0;
        _button_height = 0;

        // Content is prefixed with the head text, a line break and two full-width spaces used as
        // an indent.
        _head_str = ConfManager.Instance.ShowInfos["PopupHead"] + "\n　　";
        _close_str = ConfManager.Instance.ShowInfos["PopupClose"];
    }

    /// 恢复面板
    private void ResetPanel()
    {
        _button_index = 0;
        _button_height = 0;

        ListControl.HideChild();

        CloseText.gameObject.SetActive(false);
        DownTimer.StopTimer();
    }

    /// 时间更新
    private void TimerUpdate()
    {
        CloseText.text = string.Format(_close_str, DownTimer.RestTime);
    }

    /// 窗口显示
    protected override void OnShow()
    {
        this.gameObject.SetActive(true);
        // OnShow hides the prompt, so SetPrompt must run after it for the prompt to stay visible.
        PromptText.gameObject.SetActive(false);
    }

    /// 窗口隐藏
    protected override void OnHide()
    {
        this.gameObject.SetActive(false);
        ResetPanel();
    }

    /* 构造方法 */

    /// 播放音效
    public PopupControl PlaySound(string sound)
    {
        SoundControl.Instance.PlayEffect(sound);

        return this;
    }

    /// 标题设置
    public PopupControl SetTitle(string info)
    {
        TitleText.text = info;

        return this;
    }

    /// 内容设置
    public PopupControl SetContent(string info)
    {
        ContentText.text = _head_str + info;

        return this;
    }

    /// 提示设置
    public PopupControl SetPrompt(string info)
    {
        PromptText.gameObject.SetActive(true);
        PromptText.text = info;

        return this;
    }

    /// 关闭设置
    public PopupControl SetClose(UnityEngine.Events.UnityAction call, int time = 5)
    {
        CloseText.gameObject.SetActive(true);
        // The countdown is given TimerUpdate for the remaining-time text and the caller's action.
        // The time defaults to 5.
        DownTimer.StartTimer(time, TimerUpdate, call);

        return this;
    }

    /// 按钮添加
    public PopupControl AddButton(string name, UnityEngine.Events.UnityAction call)
    {
        Transform trans = ListControl.GetChild(_button_index, "Prefab/PopupItem");
        Button button = trans.GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(call);

        trans.Find("Text").GetComponent<Text>().text = name;

        trans.gameObject.SetActive(true);

        _button_index++;
        // Each button adds its height plus the list spacing. For example, two buttons 60 high with
        // spacing 10 give 140.
        _button_height += trans.GetComponent<RectTransform>().sizeDelta.y + ListControl.Spacing;

        return this;
    }

    /// 启动显示
    public PopupControl StartShow()
    {
        ResetPanel();

        return this;
    }

    /// 完成显示
    public PopupControl FinishShow()
    {
        RectTransform form = ListControl.transform.parent.GetComponent<RectTransform>();
        RectTransform table = ListControl.GetComponent<RectTransform>();

        // The parent panel gets the default height plus the height of all buttons, and the list
        // itself gets exactly the buttons' height. The list is then placed at minus DefaultYPoint.
        form.sizeDelta = new Vector2(form.sizeDelta.x, DefaultHeight + _button_height);
        table.sizeDelta = new Vector2(table.sizeDelta.x, _button_height);

        ListControl.transform.localPosition = new Vector3(ListControl.transform.localPosition.x,
            -DefaultYPoint, ListControl.transform.localPosition.z
        );

        return this;
    }

}

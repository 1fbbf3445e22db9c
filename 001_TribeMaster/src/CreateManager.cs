/*
 * Runs the tribe-creation screen in two steps. Init stores a BornData, shows the info panel and
 * starts a typewriter coroutine. The coroutine writes each configured plot line one character at a
 * time, with a randomly chosen birth description put into it, and pauses between lines. When the
 * text ends or the player skips, HandleSkip switches to the naming panel and stops the coroutine.
 * OnJoinClick checks the typed name and shows the configured message for the first failed check. A
 * valid name is stored on the BornData, which then goes to GameControl for the stage view.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Data;
using TribeMaster.Conf;

/// <summary>
/// 创业管理类
/// </summary>
public class CreateManager : MonoBehaviour
{
    /// <summary>
    /// 静态
    /// </summary>
    public static CreateManager Instance;

    /// <summary>
    /// 描述面板
    /// </summary>
    public Text DescText;
    /// <summary>
    /// 提示面板
    /// </summary>
    public Text PromptText;
    /// <summary>
    /// 部落名称
    /// </summary>
    public InputField NameInput;
    /// <summary>
    /// 介绍面板
    /// </summary>
    public GameObject InfoPanel;
    /// <summary>
    /// 命名面板
    /// </summary>
    public GameObject NamePanel;

    /// <summary>
    /// 初始化出身及初始化描述码字符串
    /// </summary>
    private BornData _born_data;
    /// <summary>
    /// 打字机效果协程
    /// </summary>
    private Coroutine _desc_cort;

    /// <summary>
    /// 展示码字速度
    /// </summary>
    public float ShowSpeed = 0.05f;
    /// <summary>
    /// 段落间隔速度
    /// </summary>
    public float InterSpeed = 2.0f;

    /// <summary>
    /// Awake方法
    /// </summary>
    void Awake()
    {
        // 静态
        CreateManager.Instance = this;
        // 初始化
        _born_data = null;
        // Clearing the handle lets HandleSkip tell that no typewriter coroutine is running yet.
        _desc_cort = null;
        // 隐藏提示
        PromptText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 初始化方法
    /// </summary>
    /// <param name="data"></param>
    public void Init(BornData data)
    {
        // _born_data must be set before StartCoroutine below, because ShowDesc reads
        // _born_data.Conf.level on its very first step.
        _born_data = data;
        SetPanel(InfoPanel);
        NameInput.text = string.Empty;
        // StartCoroutine runs ShowDesc up to its first yield right here, so the first character
        // appears in this frame; the handle is kept so HandleSkip can stop it.
        _desc_cort = StartCoroutine(ShowDesc());
    }

    /// <summary>
    /// 设置面板
    /// </summary>
    /// <param name="panel"></param>
    private void SetPanel(GameObject panel)
    {
        // Both panels are hidden first, so only the requested one is visible afterwards.
        InfoPanel.SetActive(false);
        NamePanel.SetActive(false);
        panel.SetActive(true);
    }

    /// <summary>
    /// 展示描述
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowDesc()
    {
        int index = 0;
        string born_desc = string.Empty;
        ConfManager manager = ConfManager.Instance;
        // WaitForSeconds fixes its delay when constructed, so changing ShowSpeed or InterSpeed
        // mid-run only affects the next Init.
        WaitForSeconds show_wait = new WaitForSeconds(ShowSpeed);
        WaitForSeconds inter_wait = new WaitForSeconds(InterSpeed);
        // If the level has no entry or an empty list, born_desc stays empty and {0} in each plot
        // line is replaced by nothing.
        if (manager.BornDescs.ContainsKey(_born_data.Conf.level))
        {
            List<BornDesc> descs = manager.BornDescs[_born_data.Conf.level];
            if (descs.Count > 0)
            {
                born_desc = descs[manager.Random(0, descs.Count)].desc;
            }
        }
        foreach (string msg in ConfManager.Instance.BornPlots)
        {
            index = 0;
            string show_msg = string.Empty;
            string temp_msg = string.Format(msg, born_desc);
            // One more character is revealed per wait; a 20-character line at the default 0.05 s
            // takes about 1 s, then InterSpeed (2 s) passes before the next line.
            while (index < temp_msg.Length)
            {
                show_msg += temp_msg[index];
                DescText.text = show_msg;
                yield return show_wait;
                index += 1;
            }
            yield return inter_wait;
        }
        // Finishing all lines behaves like a skip; here StopCoroutine targets this same coroutine,
        // and yield break ends it either way.
        HandleSkip();
        yield break;
    }

    /// <summary>
    /// 跳过展示
    /// </summary>
    private void HandleSkip()
    {
        SetPanel(NamePanel);
        // The null check makes a second call harmless, for example a skip click after the text has
        // already finished.
        if (_desc_cort != null)
        {
            StopCoroutine(_desc_cort);
            _desc_cort = null;
        }
    }

    /// <summary>
    /// 跳过单击
    /// </summary>
    public void OnSkipClick()
    {
        SoundControl.Instance.PlayEffect("ui_btn1");
        HandleSkip();
    }

    /// <summary>
    /// 加入单击
    /// </summary>
    public void OnJoinClick()
    {
        string name = NameInput.text;
        ConfManager manager = ConfManager.Instance;
        // Checks run in a fixed order and only the first failure is shown; errors 2 and 4 clear
        // the input, while 1 and 3 keep it for editing.
        if (string.Empty == name)
        {
            PromptText.text = manager.ShowInfos["CreateError1"];
            PromptText.gameObject.SetActive(true);
            return;
        }
        // \p{Cs} matches UTF-16 surrogate code units, so any character outside the Basic
        // Multilingual Plane, such as most emoji, is rejected.
        if (Regex.IsMatch(name, @"\p{Cs}"))
        {
            NameInput.text = string.Empty;
            PromptText.text = manager.ShowInfos["CreateError2"];
            PromptText.gameObject.SetActive(true);
            return;
        }
        // Length counts UTF-16 code units; with surrogates already rejected, this is a limit of
        // four characters.
        if (name.Length > 4)
        {
            PromptText.text = manager.ShowInfos["CreateError3"];
            PromptText.gameObject.SetActive(true);
            return;
        }
        if (manager.TribeItems.ContainsKey(name))
        {
            NameInput.text = string.Empty;
            PromptText.text = manager.ShowInfos["CreateError4"];
            PromptText.gameObject.SetActive(true);
            return;
        }
        // The name is written into the same BornData given to Init and passed on to the stage
        // view; this component then drops its reference.
        _born_data.Name = name;
        SoundControl.Instance.PlayEffect("ui_work");
        GameControl.Instance.ChangeView(GameView.Stage, _born_data);
        _born_data = null;
    }
}

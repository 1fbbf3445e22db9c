/*
 * Shows a help panel whose title comes from the AssistItems entry for a key. The body text is
 * either given directly or formatted from that entry's description. Showing and hiding only toggle
 * the panel's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;

public class AssistControl : FormControl
{
    #region 构造方法

    public AssistControl()
    {
    }

    #endregion

    #region 属性变量

    // 标题文本

    public Text TitleText;

    // 内容文本

    public Text ContentText;

    #endregion

    #region 方法函数

    /**
     * 点击关闭按钮监听
     */

    public void OnCloseClick()
    {
        Close();
    }

    /**
     * 显示面板的方法
     */

    protected override void OnShow()
    {
        gameObject.SetActive(true);
    }

    /**
     * 隐藏面板的方法
     */

    protected override void OnHide()
    {
        gameObject.SetActive(false);
    }

    /**
     * 设置提示
     */

    public void SetContent(string key, string msg)
    {
        // Only the entry's name is used here; the body is msg exactly as given.
        AssistItem conf = ConfManager.Instance.AssistItems[key];
        TitleText.text = conf.name;
        ContentText.text = msg;
    }

    public void SetInfo(string key, params object[] args)
    {
        AssistItem conf = ConfManager.Instance.AssistItems[key];
        TitleText.text = conf.name;
        // desc is a format string filled from args in order. For example, ChildControl passes the
        // child limit and the inherit rate for the "Child" key.
        ContentText.text = string.Format(conf.desc, args);
    }

    #endregion
}

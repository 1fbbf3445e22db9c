/*
 * Form with a content text and buttons that close it, share through GameControl or open the forum
 * URL. PlaySound and SetContent return the control so calls can be chained.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishControl : FormControl
{
    public Text ContentText;
    public void OnFinishClick()
    {
        Close();
    }

    public void OnShareClick()
    {
        GameControl.Instance.StartShare(null);
    }

    public void OnForumClick()
    {
        Application.OpenURL(InfoControl.Instance.FrmUrl);
    }

    /// <summary>
    /// Neither override calls the base method; showing and hiding only toggle this object.
    /// </summary>
    protected override void OnShow()
    {
        gameObject.SetActive(true);
    }
    protected override void OnHide()
    {
        gameObject.SetActive(false);
    }

    public FinishControl PlaySound(string sound)
    {
        SoundControl.Instance.PlayEffect(sound);
        return this;
    }

    public FinishControl SetContent(string info)
    {
        ContentText.text = info;
        return this;
    }
}

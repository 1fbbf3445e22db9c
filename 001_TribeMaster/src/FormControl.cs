using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the panels: Show keeps the close action, Close hides and then runs it once.
/// </summary>
public abstract class FormControl : MonoBehaviour
{
    private UnityAction _close_action;

    public void Show(UnityAction close = null)
    {
        _close_action = close;
        OnShow();
    }

    public void Close()
    {
        Hide();
        UnityAction action = _close_action;
        _close_action = null;
        if (action != null)
        {
            action();
        }
    }

    public void Hide()
    {
        OnHide();
    }

    protected virtual void OnShow()
    {
        gameObject.SetActive(true);
    }

    protected virtual void OnHide()
    {
        gameObject.SetActive(false);
    }
}

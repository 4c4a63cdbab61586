/*
 * Base for screens driven by UIManager. InitEntry runs once after creation, and ShowEntry and
 * HideEntry wrap the OnShow and OnHide hooks while keeping IsShowing in step.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    public bool IsShowing { get; private set; }

    internal void InitEntry()
    {
        Init();
    }

    internal void ShowEntry()
    {
        // IsShowing is set before OnShow and cleared after OnHide, so both hooks see the screen as
        // showing.
        IsShowing = true;
        OnShow();
    }

    internal void HideEntry()
    {
        OnHide();
        IsShowing = false;
    }

    public void Hide()
    {
        UIManager.Instance.CloseUI(gameObject.name);
    }

    protected virtual void Init()
    {
        foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
        {
            // Every button, inactive ones included, sends clicks to OnClickEventEntry; the
            // assignment replaces any earlier onClick.
            UIEventListener.Get(button.gameObject).onClick = OnClickEventEntry;
        }
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnHide()
    {
    }

    protected virtual void Dispose()
    {
    }

    public virtual void OnClickEventEntry(GameObject clickedObj)
    {
    }

    void OnDestroy()
    {
        Dispose();
    }
}

// Replacement for the UI/app framework's IApplicationStatus (stand-in): one application state (login, game ...).
using System.Collections.Generic;

/// <summary>
/// A state entered and left by ApplicationStatusManager. The windows it opens itself belong to it
/// and are closed when it is left.
/// </summary>
public abstract class IApplicationStatus
{
    readonly List<UIWindowBase> m_uiList = new List<UIWindowBase>();

    public virtual void OnEnterStatus()
    {
    }

    public virtual void OnExitStatus()
    {
        foreach (UIWindowBase ui in m_uiList)
        {
            if (ui != null)
            {
                UIManager.CloseUIWindow(ui, false);
                UIManager.DestroyUI(ui);
            }
        }
        m_uiList.Clear();
    }

    public T OpenUI<T>() where T : UIWindowBase
    {
        T ui = UIManager.OpenUIWindow<T>();
        m_uiList.Add(ui);
        return ui;
    }
}

// Replacement for the UI/app framework's IApplicationStatus (stand-in): one application state (login, game ...).

/// <summary>
/// A state entered and left by ApplicationStatusManager.
/// </summary>
public abstract class IApplicationStatus
{
    public virtual void OnEnterStatus()
    {
    }

    public virtual void OnExitStatus()
    {
    }

    public T OpenUI<T>() where T : UIWindowBase
    {
        return UIManager.OpenUIWindow<T>();
    }
}

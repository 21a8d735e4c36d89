// Replacement for the UI/app framework's ApplicationManager (stand-in): the scene object that starts the application.
using UnityEngine;

/// <summary>
/// On Start enters the first application state, named by m_Status.
/// </summary>
public class ApplicationManager : MonoBehaviour
{
    public static ApplicationManager Instance;

    public ApplicationData.AppMode m_AppMode = ApplicationData.AppMode.Release;
    public string m_Status = "LoginStatus";

    static ApplicationManager()
    {
        Engine.OnReset += () => Instance = null;
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ApplicationStatusManager.EnterStatus(m_Status);
    }
}

// Replacement for the UI/app framework's ApplicationStatusManager (stand-in): switches the application state.
using System;
using UnityEngine;

/// <summary>
/// Holds the current state; entering one leaves the old. The screen fade is not drawn, its times
/// are only kept.
/// </summary>
public static class ApplicationStatusManager
{
    public static IApplicationStatus CurrentStatus { get; private set; }

    public static float FadeInTime { get; private set; }
    public static float AfterInDelayTime { get; private set; }
    public static float FadeOutTime { get; private set; }

    static ApplicationStatusManager()
    {
        Engine.OnReset += () => CurrentStatus = null;
    }

    public static void EnterStatus<T>(bool isFade = true) where T : IApplicationStatus, new()
    {
        EnterStatus(new T());
    }

    /// <summary>Enters the state class of that name.</summary>
    public static void EnterStatus(string statusName)
    {
        Type type = Engine.FindType(statusName);
        if (type == null || !typeof(IApplicationStatus).IsAssignableFrom(type))
        {
            throw new ArgumentException("No application status named " + statusName);
        }
        EnterStatus((IApplicationStatus)Activator.CreateInstance(type));
    }

    public static void SetFadeTime(float fadeInTime, float afterInDelayTime, float fadeOutTime)
    {
        FadeInTime = fadeInTime;
        AfterInDelayTime = afterInDelayTime;
        FadeOutTime = fadeOutTime;
    }

    static void EnterStatus(IApplicationStatus status)
    {
        if (CurrentStatus != null)
        {
            CurrentStatus.OnExitStatus();
        }
        CurrentStatus = status;
        status.OnEnterStatus();
    }
}

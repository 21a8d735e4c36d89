// Replacement for the UI/app framework's ApplicationData (stand-in): application-wide settings types.

public static class ApplicationData
{
    /// <summary>How the build runs: Debug shows the developer tools.</summary>
    public enum AppMode
    {
        Debug,
        Release,
    }
}

/// <summary>
/// Play mode of the current archive.
/// </summary>
public enum GameMode
{
    Story,
    Survival,
}

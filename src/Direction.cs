/// <summary>
/// Which map edges a Land tile touches; Land.SetPos sets the flags for tiles beyond the map's
/// half-extents.
/// </summary>
[System.Serializable]
public struct Direction
{
    public bool Up;
    public bool Down;
    public bool Left;
    public bool Right;
    public bool UpLeft;
    public bool UpRight;
    public bool DownLeft;
    public bool DownRight;
}

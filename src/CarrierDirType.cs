/// <summary>
/// Facing of the carrier's sprites.
/// </summary>
public enum CarrierDirType
{
    Left,
    Right,
    Back,
    Positive,
}

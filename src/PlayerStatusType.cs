/// <summary>
/// Whether the player is on foot (Normal), riding a carrier or dead.
/// </summary>
public enum PlayerStatusType
{
    Normal,
    Ride,
    Die,
}

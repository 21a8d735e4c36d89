/// <summary>
/// Farm plot requests sent to the game server. The server answers planting with 10118 and
/// harvesting or deleting (type 2) with 10120, and Till sends a harvest as 10119.
/// </summary>
public enum EServerToClient
{
    AT_RECVTILL_BUILD = 10117,
    AT_RECVTILL_DELETE = 10119,
}

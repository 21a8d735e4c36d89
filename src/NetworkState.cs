/// <summary>
/// Game server connection changes raised by WebworkManager.Dispatch.
/// </summary>
public enum NetworkState
{
    Connected,
    ConnectBreak,
}

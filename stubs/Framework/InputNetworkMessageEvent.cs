// Replacement for the UI/app framework's InputNetworkMessageEvent (stand-in): one message from the game server.
using System.Collections.Generic;

/// <summary>
/// A server message: Data holds its fields, EventKey its action id.
/// </summary>
public class InputNetworkMessageEvent : IInputEventBase
{
    public Dictionary<string, object> Data = new Dictionary<string, object>();
}

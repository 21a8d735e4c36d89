// Replacement for the UI/app framework's IInputEventBase (stand-in): the base of every input event.

/// <summary>
/// An input event. EventKey tells the listeners of one event type which event it is (for a
/// network message, its action id); InputManager.Dispatch hands it to them as the event type.
/// </summary>
public class IInputEventBase
{
    public string EventKey { get; set; }
}

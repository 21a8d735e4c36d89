// Replacement for the UI/app framework's InputUIOnClickEvent (stand-in): a click on a window element.

/// <summary>
/// Raised by UIWindowBase.AddOnClickListener handlers; m_compName is the clicked element's name.
/// </summary>
public class InputUIOnClickEvent : IInputEventBase
{
    public string m_compName;
}

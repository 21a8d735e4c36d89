// Replacement for the UI/app framework's InputEventHandle<T> delegate (stand-in): a handler of one input event, e.g. a UI click.
public delegate void InputEventHandle<T>(T inputEvent);

// Replacement for the UI/app framework's InputEventCallBack delegate (stand-in): a listener of every event of one type, given the event key.
public delegate void InputEventCallBack(string eventType, IInputEventBase e);

// Replacement for the UI/app framework's UICallBack delegate (stand-in): called with a window once it has opened or closed.
public delegate void UICallBack(UIWindowBase UI, params object[] objs);

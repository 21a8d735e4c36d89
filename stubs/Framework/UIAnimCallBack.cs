// Replacement for the UI/app framework's UIAnimCallBack delegate (stand-in): a window's enter/exit animation reports its end through it.
public delegate void UIAnimCallBack(UIWindowBase UIbase, UICallBack callBack, params object[] objs);

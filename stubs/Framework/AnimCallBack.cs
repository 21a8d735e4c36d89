// Replacement for the UI/app framework's AnimCallBack delegate (stand-in): called with the tween's parameters when an AnimSystem tween ends.
public delegate void AnimCallBack(params object[] arg);

// Replacement for the UI/app framework's CallBack<T> delegate (stand-in): a one-argument callback (e.g. the object made by CreateGameObjectByPoolAsync).
public delegate void CallBack<T>(T arg);

// Replacement for the UI/app framework's EventHandle delegate (stand-in): a GlobalEvent listener.
public delegate void EventHandle(params object[] args);

// Replacement for the UI/app framework's InterpType (stand-in): how an AnimSystem tween moves between its ends.

public enum InterpType
{
    /// <summary>Linear.</summary>
    Default,
}

// Replacement for the UI/app framework's RepeatType (stand-in): whether an AnimSystem tween repeats.

public enum RepeatType
{
    /// <summary>Runs once and stops at its end value.</summary>
    Once,
}

// Replacement for the UI/app framework's TableData (stand-in): the common base of the game's table row classes.

public abstract class TableData
{
}

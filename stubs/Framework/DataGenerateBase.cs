// Replacement for the UI/app framework's DataGenerateBase (stand-in): a table row class filled from its table by key.

public abstract class DataGenerateBase : TableData
{
    public virtual void LoadData(string key)
    {
    }
}

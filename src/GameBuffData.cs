/*
 * Only CleanRecord acts, deleting the archive-specific record; loading and saving do nothing, and
 * the isClean flag is ignored.
 */
using UnityEngine;

public class GameBuffData
{
    private readonly string dataName;

    public GameBuffData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + this.GetType();
        LoadData();
    }

    public void LoadData()
    {
    }

    public void SaveData()
    {
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }
}

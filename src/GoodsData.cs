/*
 * Stores goods entries for the current archive as one record listing the ids plus one record per
 * id. Entries are edited in memory and written only by SaveData.
 */
using System.Linq;
using System.Collections.Generic;

public class FGoodsData
{
    public string GoodsID;
    public string Type;
    public int Multiple;
    public int Number;
}

public class GoodsData
{
    private List<string> GoodsDicKey { get; set; }
    public Dictionary<string, FGoodsData> GoodsDic { get; private set; }

    private readonly string dataName;

    public GoodsData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + this.GetType();
        if (isClean)
        {
            CleanRecord();
            GoodsDic = new Dictionary<string, FGoodsData>();
        }
        else
        {
            LoadData();
        }
    }

    public void LoadData()
    {
        GoodsDic = new Dictionary<string, FGoodsData>();
        // The key list drives loading: one entry is read for each listed id, with an empty
        // FGoodsData as the default.
        GoodsDicKey = RecordManager.GetTRecord(dataName, "GoodsDicKey", new List<string>());
        foreach (var item in GoodsDicKey)
        {
            GoodsDic.Add(item, RecordManager.GetTRecord(dataName, item, new FGoodsData()));
        }
    }

    public void SaveData()
    {
        // Records for ids no longer in GoodsDic are not deleted, but they drop out of the key
        // list, so LoadData ignores them.
        GoodsDicKey = GoodsDic.Keys.ToList();
        RecordManager.SaveRecord(dataName, "GoodsDicKey", GoodsDicKey);
        foreach (var item in GoodsDic.Keys)
        {
            RecordManager.SaveRecord(dataName, item, GoodsDic[item]);
        }
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    /// <summary>
    /// Inserts or replaces the entry by GoodsID; the change stays in memory until SaveData.
    /// </summary>
    public void SetValue(FGoodsData other)
    {
        if (GoodsDic.ContainsKey(other.GoodsID))
        {
            GoodsDic[other.GoodsID] = other;
        }
        else
        {
            GoodsDic.Add(other.GoodsID, other);
        }
    }
}

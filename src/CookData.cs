/*
 * Keeps per-recipe cooking state for the current archive, seeded from the cook table and persisted
 * through RecordManager under the archive name plus the class name. LoadData reads the saved
 * dictionary, merges in a fresh table-built one, drops ids the table no longer resolves, then
 * reorders by Sort. Callers change FCookData entries in place and call SaveData to write the whole
 * dictionary back.
 */
using System.Collections.Generic;
using System.Linq;

public class FCookData
{
    /// <summary>
    /// 每一个的唯一标识
    /// </summary>
    public string CookID;

    /// <summary>
    /// 是否解锁
    /// </summary>
    public bool Unlock;

    public int Times;

    public int CookTime;

    public int Sort;

    public int OutputNum;

    public bool IsSelfMotion;
}

public class CookData
{
    public Dictionary<string, FCookData> Cooks { get; set; }

    private readonly string dataName;

    /// <summary>
    /// With isClean the stored record is deleted and nothing is loaded.
    /// </summary>
    public CookData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + this.GetType();
        if (isClean)
        {
            CleanRecord();
        }
        else
        {
            LoadData();
        }
    }

    public void LoadData()
    {
        Cooks = RecordManager.GetTRecord(dataName, "Cooks", InitData());
        Utils.AddMissing(Cooks, InitData());
        CheckList();
        CookSort();
    }

    /// <summary>
    /// Removes saved entries whose cook id yields a table row with a null m_key. Keys are gathered
    /// first because removing from a dictionary while enumerating it throws
    /// InvalidOperationException.
    /// </summary>
    void CheckList()
    {
        List<string> list = new List<string>();
        foreach (var item in Cooks)
        {
            if (DataGenerateManager<CookTableGenerate>.GetData(item.Key).m_key == null)
            {
                list.Add(item.Key);
            }
        }
        foreach (var item in list)
        {
            Cooks.Remove(item);
        }
    }

    /// <summary>
    /// Each table row becomes a fresh entry: unlock state, sort and cook time come from the table,
    /// and the counters start at zero.
    /// </summary>
    Dictionary<string, FCookData> InitData()
    {
        var dict = new Dictionary<string, FCookData>();
        foreach (var item in DataGenerateManager<CookTableGenerate>.GetAllData())
        {
            dict.Add(item.Key, new FCookData()
            {
                CookID = item.Key,
                Unlock = item.Value.m_IsUnLock,
                Times = 0,
                Sort = item.Value.m_Sort,
                OutputNum = 0,
                IsSelfMotion = false,
                CookTime = item.Value.m_CookTime
            });
        }

        return dict;
    }

    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "Cooks", Cooks);
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    /// <summary>
    /// 设置解锁状态
    /// </summary>
    public void SetUnLock(string cookId)
    {
        if (Cooks.ContainsKey(cookId))
        {
            Cooks[cookId].Unlock = true;
        }
    }

    /// <summary>
    /// 获取当前类型的Cook字典
    /// </summary>
    public Dictionary<string, FCookData> GetDataByType(int type)
    {
        // The returned dictionary shares the FCookData objects held in Cooks, so changing its
        // values changes Cooks too.
        Dictionary<string, FCookData> list = new Dictionary<string, FCookData>();
        foreach (var item in Cooks)
        {
            if (DataGenerateManager<CookTableGenerate>.GetData(item.Key).m_Type == type)
            {
                list.Add(item.Key, item.Value);
            }
        }
        return list;
    }

    void CookSort()
    {
        // Rebuilds the dictionary from entries in ascending Sort order. Because OrderBy is stable,
        // equal Sort values keep their previous relative order.
        Cooks = Cooks.OrderBy(u => u.Value.Sort).ToDictionary(u => u.Key, u => u.Value);
    }
}

/*
 * Tracks a per-archive count for every item table entry of type 103, stored through RecordManager
 * under the archive name plus type name. The constructor either wipes that record or loads it;
 * loading falls back to a fresh dictionary that seeds each type-103 key with 0. SetValue changes
 * counts in memory only, so SaveData must run for the changes to persist.
 */
using System.Collections.Generic;

public class ManData
{
    private readonly string dataName;
    public Dictionary<string, int> ManDic { get; private set; }

    public ManData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        if (isClean)
            CleanRecord();
        else
            LoadData();
    }

    /// <summary>
    /// 数据加载
    /// </summary>
    public void LoadData()
    {
        ManDic = RecordManager.GetTRecord<Dictionary<string, int>>(dataName, "ManDic", InitDic());
    }

    /// <summary>
    /// 初始化人员数量数据
    /// </summary>
    /// <returns></returns>
    private Dictionary<string, int> InitDic()
    {
        var dic = new Dictionary<string, int>();
        foreach (var item in DataGenerateManager<ItemTableGenerate>.GetAllData())
        {
            // Add throws if two type-103 rows share one m_key.
            if(item.Value.m_ItemType==103)
                dic.Add(item.Value.m_key, 0);
        }
        return dic;
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "ManDic", ManDic);
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }
    
    /// <summary>
    /// 设置改变值
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="count"></param>
    public void SetValue(string itemId,int count)
    {
        // Adds count as a delta, with no clamping: a stored 3 with count -1 becomes 2. An unknown
        // id is inserted with count as its starting value.
        if (ManDic.ContainsKey(itemId))
            ManDic[itemId] += count;
        else
            ManDic.Add(itemId, count);
    }

    

}

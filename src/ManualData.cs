/*
 * Keeps one true/false flag per manual table entry for the current archive, persisted under the
 * archive name plus type name. Loading reads the saved dictionary, defaulting to every entry
 * false, and then passes a fresh all-false set to Utils.AddMissing. UpdateValue maps a related id
 * to a manual entry and sets that entry's flag to true in memory; SaveData writes it out.
 */
using System.Collections.Generic;


public class ManualData
{
    private readonly string dataName;
    private Dictionary<string, bool> manualDic;
    public Dictionary<string, bool> ManualDic { get { return manualDic; } set { manualDic = value; } }

    public ManualData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        ManualDic = new Dictionary<string, bool>();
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
        // The dictionary built by the constructor is cleared and then replaced by the loaded one.
        ManualDic.Clear();
        ManualDic = RecordManager.GetTRecord<Dictionary<string, bool>>(dataName, "ManualDic", SetDic());
        Utils.AddMissing(ManualDic, SetDic());
    }
    private Dictionary<string, bool> SetDic()
    {
        var dic = new Dictionary<string, bool>();
        foreach (var item in DataGenerateManager<ManualTableGenerate>.GetAllData())
        {
            dic.Add(item.Value.m_key, false);
        }
        return dic;
    }
    public void UpdateValue(string key)
    {
        var kk = "";
        foreach (var item in DataGenerateManager<ManualTableGenerate>.GetAllData())
        {
            // Only the first two relation ids are compared. When several rows match, kk ends as
            // the key of the last matching row in enumeration order.
            if(item.Value.m_RelationId.Length>1)
            {
               if (item.Value.m_RelationId[0] == key || item.Value.m_RelationId[1] == key)
                {
                    kk = item.Key;
                    continue;
                }
            }
            else if (item.Value.m_RelationId.Length == 1)
            {
                if (item.Value.m_RelationId[0] == key)
                {
                    kk = item.Key;
                }
            }

            
        }

        // Only a key already present in manualDic is set, and flags are never cleared here.
        if (manualDic.ContainsKey(kk))
            manualDic[kk] = true;
    }
    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "ManualDic", manualDic);
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    

}

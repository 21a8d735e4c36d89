/*
 * Tracks the list of save archive names together with per-archive flags and counts, all stored in
 * RecordManager under this type's name. LoadData reads every collection with empty defaults. The
 * setters change only memory, except the two guide setters, which save their dictionary at once,
 * so SaveRecord must run for the other changes to persist. On load, if the current archive's guide
 * flag is true, the Record folder under the persistent data path is deleted.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ArchiveNameData
{
    public List<string> ArchiveNames { get; private set; }
    public Dictionary<string, bool> ArchiveStateDic { get; private set; }
    public Dictionary<string, int> ArchiveCountDic { get; private set; }

    public Dictionary<string, bool> ArchiveNoviceGuideDic { get; private set; }

    public Dictionary<string, bool> ArchiveGuideDic { get; private set; }

    private readonly string dataName;
    public ArchiveNameData()
    {
        dataName = GetType().ToString();
        LoadData();
    }
    public void InitNoviceGuideValue()
    {
        // Drops the stored novice-guide key and reads it back with an empty dictionary as the
        // default, replacing the in-memory flags.
        RecordManager.CleanRecordKey(dataName, "ArchiveNoviceGuideDic");
        ArchiveNoviceGuideDic = RecordManager.GetTRecord(dataName, "ArchiveNoviceGuideDic", new Dictionary<string, bool>());
    }


    /// <summary>
    /// 加载数据
    /// </summary>
    public void LoadData()
    {
        ArchiveNames = RecordManager.GetTRecord(dataName, "ArchiveNames", new List<string>());
        ArchiveStateDic = RecordManager.GetTRecord(dataName, "ArchiveStateDic", new Dictionary<string, bool>());
        // The counts are stored under the key ReviveCount rather than the property name, and
        // LoadData and SaveRecord must use the same key.
        ArchiveCountDic = RecordManager.GetTRecord(dataName, "ReviveCount", new Dictionary<string, int>());
        ArchiveNoviceGuideDic = RecordManager.GetTRecord(dataName, "ArchiveNoviceGuideDic", new Dictionary<string, bool>());
        ArchiveGuideDic = RecordManager.GetTRecord(dataName, "ArchiveGuideDic", new Dictionary<string, bool>());
        // Only a true flag for the archive named in GameManager.Instance.ArchiveName triggers the
        // deletion; a missing or false flag leaves the folder.
        if (ArchiveGuideDic != null && ArchiveGuideDic.ContainsKey(GameManager.Instance.ArchiveName))
        {
            if (ArchiveGuideDic[GameManager.Instance.ArchiveName])
            {
                if (Directory.Exists(Application.persistentDataPath + "/Record"))
                {
                    FileTool.DeleteDirectory(Application.persistentDataPath + "/Record");
                }
            }
        }
    }
    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveRecord()
    {
        RecordManager.SaveRecord(dataName, "ArchiveNames", ArchiveNames);
        RecordManager.SaveRecord(dataName, "ArchiveStateDic", ArchiveStateDic);
        RecordManager.SaveRecord(dataName, "ReviveCount", ArchiveCountDic);
        RecordManager.SaveRecord(dataName, "ArchiveNoviceGuideDic", ArchiveNoviceGuideDic);
        RecordManager.SaveRecord(dataName, "ArchiveGuideDic", ArchiveGuideDic);
    }

    /// <summary>
    /// 添加
    /// </summary>
    /// <param name="other"></param>
    public void SetValue(string other)
    {
        // Duplicates are skipped, so each name appears at most once.
        if (!ArchiveNames.Contains(other))
        {
            ArchiveNames.Add(other);
        }
    }
    /// <summary>
    /// 添加
    /// </summary>
    /// <param name="name"></param>
    /// <param name="isDie"></param>
    public void SetValue(string name, bool isDie)
    {
        if (ArchiveStateDic.ContainsKey(name))
        {
            ArchiveStateDic[name] = isDie;
        }
        else
        {
            ArchiveStateDic.Add(name, isDie);
        }
    }


    public void SetNoviceGuideValue(string name)
    {
        bool value = true;
        // An existing key is left as it is, so a stored false is not turned true; the dictionary
        // is saved either way.
        if (!ArchiveNoviceGuideDic.ContainsKey(name))
        {
            ArchiveNoviceGuideDic.Add(name, value);
        }
        RecordManager.SaveRecord(dataName, "ArchiveNoviceGuideDic", ArchiveNoviceGuideDic);
    }
    public void SetGuideValue(string name)
    {
        bool value = true;
        // Same rule as the novice flag: only new names are added, always as true, and the save
        // happens immediately.
        if (!ArchiveGuideDic.ContainsKey(name))
        {
            ArchiveGuideDic.Add(name, value);
        }
        RecordManager.SaveRecord(dataName, "ArchiveGuideDic", ArchiveGuideDic);
    }

    public bool GetGuideValue(string name)
    {
        // Names that were never set read as false.
        bool result = false;
        if (ArchiveGuideDic.ContainsKey(name))
        {
            result = ArchiveGuideDic[name];
        }
        return result;
    }
    /// <summary>
    /// 返回布尔值
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool GetNoviceGuideValue(string name)
    {
        bool result = false;
        if (ArchiveNoviceGuideDic.ContainsKey(name))
        {
            result = ArchiveNoviceGuideDic[name];
        }
        return result;
    }

    /// <summary>
    /// 设置Count值
    /// </summary>
    /// <param name="name"></param>
    /// <param name="Count"></param>
    public void SetValue(string name, int Count)
    {
        // Counts accumulate: a stored 2 with Count 3 becomes 5, and a new name starts at Count.
        if (ArchiveCountDic.ContainsKey(name))
        {
            ArchiveCountDic[name]+= Count;
        }
        else
        {
            ArchiveCountDic.Add(name, Count); 
        }
        
    }
    /// <summary>
    /// 返回Count值
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public int GetValue(string name)
    {
        // Unknown names give 0.
        int result = 0;
        if (ArchiveCountDic.ContainsKey(name))
        {
            result= ArchiveCountDic[name];
        }
        return result;
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void RemoveItem(string archiveName)
    {
        // Resets the archive's state to false and its count to 0 instead of removing those keys;
        // its guide flags are kept.
        if (ArchiveNames.Contains(archiveName))
        {
            ArchiveNames.Remove(archiveName);
        }
        if (ArchiveStateDic.ContainsKey(archiveName))
        {
            ArchiveStateDic[archiveName] = false;
        }
        if (ArchiveCountDic.ContainsKey(archiveName))
        {
            ArchiveCountDic[archiveName] = 0;
        }
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void CleanRecord()
    {
        // Empties every in-memory collection before clearing the stored record, so the object
        // stays usable without reloading.
        ArchiveNames.Clear();
        ArchiveStateDic.Clear();
        ArchiveCountDic.Clear();
        ArchiveNoviceGuideDic.Clear();
        ArchiveGuideDic.Clear();
        RecordManager.CleanRecord(dataName);
    }
}

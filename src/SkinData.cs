using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 皮肤
/// </summary>
public class SkinData
{
    readonly string dataName;
    public Dictionary<int, string> CurSkinDic;
    public Dictionary<string, bool> SkinDic { get; private set; }

    public SkinData(bool isClean = false)
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        if (isClean)
        {
            CleanRecord();
        }
        else
        {
            LoadData();
        }
    }
    /// <summary>
    /// 读取数据
    /// </summary>
    public void LoadData()
    {
        // The defaults are built from the skin table when no saved record exists. Skins added
        // to the table later are merged into old saves with their default unlock state.
        SkinDic = RecordManager.GetTRecord<Dictionary<string, bool>>(dataName, "SkinDic", SetSkinDic());
        Utils.AddMissing(SkinDic, SetSkinDic());
        CurSkinDic = RecordManager.GetTRecord<Dictionary<int, string>>(dataName, "CurSkinDic", SetCurSkinDic());
    }

    /// <summary>
    /// 设置皮肤库
    /// </summary>
    /// <returns></returns>
    private Dictionary<string,bool> SetSkinDic()
    {
        Dictionary<string, bool> dic = new Dictionary<string, bool>();
        foreach (var item in DataGenerateManager<SkinTableGenerate>.GetAllData())
        {
            //初始化设置基础装扮解锁状态为true
            if (item.Value.m_CostType == 0)
            {
                // Skins with cost type 0 start unlocked, and all others start locked.
                dic.Add(item.Key, true);
            }
            else
            {
                dic.Add(item.Key, false);
            }
        }
        return dic;
    }

    private Dictionary<int, string> SetCurSkinDic()
    {
        Dictionary<int, string> dic = new Dictionary<int, string>();
        foreach (var item in DataGenerateManager<SkinTableGenerate>.GetAllData())
        {
            //初始化设置基础装扮解锁状态为true
            if (item.Value.m_CostType == 0)
            {
                // Keyed by skin slot type. Two free skins with the same m_Type would make Add
                // throw.
                dic.Add(item.Value.m_Type, item.Value.m_key);
            }
        }
        return dic;
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "SkinDic", SkinDic);
        RecordManager.SaveRecord(dataName, "CurSkinDic", CurSkinDic);
    }
    /// <summary>
    /// 清理数据
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }
    /// <summary>
    /// 更新数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void SetSkinDicValue(string key,bool value)
    {
        // Only keys that already exist are updated. Unknown skins are silently ignored.
        if (SkinDic.ContainsKey(key))
        {
            SkinDic[key] = value;
        }
    }
    public void SetCurSkinDicValue(int type, string key)
    {
        // Only slot types present in the defaults can be changed.
        if (CurSkinDic.ContainsKey(type))
        {
            CurSkinDic[type] = key;
        }
    }
}

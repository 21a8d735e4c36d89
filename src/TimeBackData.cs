/*
 * Keeps one archive's flags, one for each airship table row with m_Type 2, all false by default
 * and stored through RecordManager. LoadData merges rows added to the table later into older
 * saves. SetValue changes only keys that already exist, and GetIsStart reports whether every flag
 * is true.
 */
using System.Collections.Generic;

/// <summary>
/// 回溯功能
/// </summary>
public class TimeBackData
{
    readonly string dataName;
    public Dictionary<string, bool> TimeBackDic { get; private set; }

    public TimeBackData(bool isClean = false)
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
    /// 读档
    /// </summary>
    public void LoadData()
    {
        TimeBackDic = RecordManager.GetTRecord<Dictionary<string, bool>>(dataName, "TimeBackDic", SetDic());
        Utils.AddMissing(TimeBackDic, SetDic());
    }

    private Dictionary<string, bool> SetDic()
    {
        Dictionary<string, bool> dic = new Dictionary<string, bool>();
        foreach (var item in DataGenerateManager<AirshipGenerate>.GetAllData())
        {
            if (item.Value.m_Type == 2)
            {
                dic.Add(item.Key, false);
            }
        }
        return dic;
    }

    /// <summary>
    /// 存档
    /// </summary>
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "TimeBackDic", TimeBackDic);
    }

    /// <summary>
    /// 清档
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    /// <summary>
    /// Unknown keys are ignored, so this cannot add a new flag.
    /// </summary>
    public void SetValue(string key,bool value)
    {
        if (TimeBackDic.ContainsKey(key))
        {
            TimeBackDic[key] = value;
        }
    }

    public bool GetIsStart()
    {
        bool ok = false;
        // The loop stops at the first false. {true, true} gives true and {true, false, true} gives
        // false, while an empty dictionary gives false because ok starts false.
        foreach (var item in TimeBackDic)
        {
            if (item.Value)
            {
                ok = true;
            }
            else
            {
                ok = false;
                break;
            }
        }
        return ok;
    }
}

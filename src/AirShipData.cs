/*
 * Keeps, per save archive, a true/false flag for each type-1 airship plus an airship type number.
 * Both are read from RecordManager in LoadData and written back only when SaveData is called.
 */
using System.Collections.Generic;

public class AirShipData
{
    public int AirShipType;  // 对应的飞艇 
    public Dictionary<string, bool> AirShipDic { get; private set; }

    private readonly string dataName;

    public AirShipData(bool isClean = false)
    {
        // Prefixing the archive name keeps each archive's airship record separate.
        dataName = GameManager.Instance.ArchiveName + GetType();
        // With isClean the stored record is wiped and nothing is loaded, so AirShipDic stays null
        // until LoadData is called.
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
    /// 加载数据
    /// </summary>
    public void LoadData()
    {
        AirShipDic = RecordManager.GetTRecord(dataName, "AirShipDic", SetDic());
        Utils.AddMissing(AirShipDic, SetDic());
        AirShipType = RecordManager.GetTRecord(dataName, "AirShipType", 0);
    }

    private Dictionary<string, bool> SetDic()
    {
        Dictionary<string, bool> newDic = new Dictionary<string, bool>();
        // The default holds one false entry for each generated airship whose m_Type is 1, keyed as
        // in the generated data.
        foreach (var value in DataGenerateManager<AirshipGenerate>.GetAllData())
        {
            if (value.Value.m_Type == 1)
            {
                newDic.Add(value.Key, false);
            }
        }
        return newDic;
    }
    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "AirShipDic", AirShipDic);
        RecordManager.SaveRecord(dataName, "AirShipType", AirShipType);
    }
    /// <summary>
    /// 清除记录
    /// </summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    /// <summary>
    /// 更改数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void SetValue(string key, bool value)
    {
        // Unknown keys are ignored, so only keys already in the dictionary can be changed.
        if (AirShipDic.ContainsKey(key))
        {
            AirShipDic[key] = value;
        }
    }

    /// <summary>
    /// 是否集齐
    /// </summary>
    /// <returns></returns>
    public bool GetIsStart()
    {
        // Returns true only when every entry is true: the first false entry stops the loop and
        // gives false, and an empty dictionary also gives false.
        bool isXtart = false;
        foreach (var value in AirShipDic)
        {
            if (value.Value)
            {
                isXtart = true;
            }
            else
            {
                isXtart = false;
                break;
            }
        }
        return isXtart;
    }
}

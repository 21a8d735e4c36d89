/*
 * Loads one SoundTable row, chosen by key, into name, resource and remark strings and four int
 * settings. An unknown key is logged, and the method returns before any field is written.
 */
using UnityEngine;

public class SoundTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_Name;
    public int m_Type;
    public int m_Sound;
    public int m_Loop;
    public int m_cd;
    public string m_Resource;
    public string m_Remarks;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("SoundTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("SoundTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Name = mSingleData.GetString("Name");
        m_Type = mSingleData.GetInt("Type");
        m_Sound = mSingleData.GetInt("Sound");
        // m_Loop and m_cd are plain ints taken straight from their columns, with no conversion to
        // bool or to a time unit here.
        m_Loop = mSingleData.GetInt("Loop");
        m_cd = mSingleData.GetInt("cd");
        m_Resource = mSingleData.GetString("Resource");
        m_Remarks = mSingleData.GetString("Remarks");
    }
}

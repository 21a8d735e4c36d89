/*
 * Copies the Name, Type, PrefabName and PutOutID columns of one ResourceTable row, chosen by key,
 * into public fields. An unknown key is logged, and the method returns before any field is
 * assigned.
 */
using UnityEngine;

public class ResourceTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_Name;
    public int m_Type;
    public string m_PrefabName;
    public string m_PutOutID;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("ResourceTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("ResourceTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Name = mSingleData.GetString("Name");
        m_Type = mSingleData.GetInt("Type");
        m_PrefabName = mSingleData.GetString("PrefabName");
        m_PutOutID = mSingleData.GetString("PutOutID");
    }
}

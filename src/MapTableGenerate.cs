/*
 * Loads one MapTable row, chosen by key, into two name strings and three string arrays. A missing
 * key is logged, and all fields keep their earlier values.
 */
using UnityEngine;

public class MapTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_LandName;
    public string m_PrefabName;
    public string[] m_FixedBuild;
    public string[] m_FixedResource;
    public string[] m_RandomResource;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("MapTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("MapTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_LandName = mSingleData.GetString("LandName");
        m_PrefabName = mSingleData.GetString("PrefabName");
        // The three arrays are each read whole from their own column, and their lengths do not
        // depend on one another.
        m_FixedBuild = mSingleData.GetStringArray("FixedBuild");
        m_FixedResource = mSingleData.GetStringArray("FixedResource");
        m_RandomResource = mSingleData.GetStringArray("RandomResource");
    }
}

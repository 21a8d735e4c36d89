/*
 * Loads one ScienceTable row, chosen by key, into two classification ints, level and description
 * strings, and several string arrays. Each call fetches the table from DataManager again. A key
 * that is not in the table is logged, and the fields keep whatever they held before.
 */
using UnityEngine;

public class ScienceTableGenerate : DataGenerateBase
{
    public string m_key;
    public int m_Classify;
    public int m_Classify1;
    public string m_Name;
    public string m_LV;
    public int m_Upgrade;
    public string m_Des;
    public int m_PreType;
    public string[] m_PreId;
    public int m_Lifetime;
    public string m_SType;
    public string[] m_Type1;
    public string[] m_Type2;
    public string[] m_Type3;
    public string[] m_Type4;
    public string[] m_UseProps;
    public string[] m_CanUnlockID;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("ScienceTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("ScienceTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Classify = mSingleData.GetInt("Classify");
        m_Classify1 = mSingleData.GetInt("Classify1");
        m_Name = mSingleData.GetString("Name");
        // m_LV is a string even though m_Upgrade next to it is an int, so level comparisons need
        // parsing first.
        m_LV = mSingleData.GetString("LV");
        m_Upgrade = mSingleData.GetInt("Upgrade");
        m_Des = mSingleData.GetString("Des");
        m_PreType = mSingleData.GetInt("PreType");
        // m_PreId is an array, while m_PreType is a single int; this method does not check how
        // many entries m_PreId holds.
        m_PreId = mSingleData.GetStringArray("PreId");
        m_Lifetime = mSingleData.GetInt("Lifetime");
        m_SType = mSingleData.GetString("SType");
        // Type1 to Type4 are four separate array columns. m_SType, read just before them, is a
        // single string.
        m_Type1 = mSingleData.GetStringArray("Type1");
        m_Type2 = mSingleData.GetStringArray("Type2");
        m_Type3 = mSingleData.GetStringArray("Type3");
        m_Type4 = mSingleData.GetStringArray("Type4");
        m_UseProps = mSingleData.GetStringArray("UseProps");
        m_CanUnlockID = mSingleData.GetStringArray("CanUnlockID");
    }
}

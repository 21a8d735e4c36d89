/*
 * Loads one ManualTable row, chosen by key, into names, int fields for type, subtype, show and
 * sort, and several string arrays. A missing key is logged, and the method returns before any
 * field is written.
 */
using UnityEngine;

public class ManualTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_Name;
    public string m_TNId;
    public int m_Type;
    public int m_Subtype;
    public int m_IsShow;
    public int m_Sort;
    public string[] m_RelationId;
    public string m_Icon;
    /// <summary>
    /// m_key1, m_key3 and m_key4 are string arrays, but m_key2 is a single string. These fields
    /// read the columns key1 to key4 and have nothing to do with m_key, which holds the row key
    /// passed to LoadData.
    /// </summary>
    public string[] m_key1;
    public string m_TK1Id;
    public string m_key2;
    public string m_TK2Id;
    public string[] m_key3;
    public string[] m_key4;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("ManualTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("ManualTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Name = mSingleData.GetString("Name");
        m_TNId = mSingleData.GetString("TNId");
        m_Type = mSingleData.GetInt("Type");
        m_Subtype = mSingleData.GetInt("Subtype");
        m_IsShow = mSingleData.GetInt("IsShow");
        m_Sort = mSingleData.GetInt("Sort");
        // m_RelationId is read whole as an array; its entries are not resolved against any table
        // here.
        m_RelationId = mSingleData.GetStringArray("RelationId");
        m_Icon = mSingleData.GetString("Icon");
        m_key1 = mSingleData.GetStringArray("key1");
        m_TK1Id = mSingleData.GetString("TK1Id");
        m_key2 = mSingleData.GetString("key2");
        m_TK2Id = mSingleData.GetString("TK2Id");
        m_key3 = mSingleData.GetStringArray("key3");
        m_key4 = mSingleData.GetStringArray("key4");
    }
}

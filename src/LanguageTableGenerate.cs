/*
 * Copies the Type and Name columns of one LanguageTable row, chosen by key, into public fields. An
 * unknown key is logged, and the method returns without assigning any field.
 */
using UnityEngine;

public class LanguageTableGenerate : DataGenerateBase
{
    public string m_key;
    public int m_Type;
    public string m_Name;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("LanguageTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("LanguageTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Type = mSingleData.GetInt("Type");
        m_Name = mSingleData.GetString("Name");
    }
}

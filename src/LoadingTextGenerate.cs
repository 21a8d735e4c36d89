/*
 * Copies the Text and TDId columns of one LoadingText row, chosen by key, into public fields. An
 * unknown key is logged, and the method returns with no field assigned.
 */
using UnityEngine;

public class LoadingTextGenerate : DataGenerateBase
{
    public string m_key;
    public string m_Text;
    public string m_TDId;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("LoadingText");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("LoadingTextGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Text = mSingleData.GetString("Text");
        m_TDId = mSingleData.GetString("TDId");
    }
}

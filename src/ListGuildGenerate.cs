/*
 * Loads one ListGuild row, chosen by key, into public fields that are mostly strings, plus a few
 * ints, one bool and one string array. Each LoadData call fetches the table from DataManager again
 * and overwrites every field in turn. A key that is not in the table is logged, and the fields
 * keep their previous values.
 */
using UnityEngine;

public class ListGuildGenerate : DataGenerateBase
{
    public string m_key;
    public string m_CompelGuideID;
    public string m_Title;
    public string m_TNId;
    public string m_Sketch;
    public string m_TDId;
    public int m_Type;
    public int m_Step;
    public bool m_Coerce;
    public string m_NextID;
    public string m_Premise;
    public string m_GuideWindowName;
    public int m_WaitingTime;
    public string m_GuideWindowPos;
    public string m_Highlight;
    public string m_TipContent;
    public string m_TCId;
    public string[] m_GetItem;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("ListGuild");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("ListGuildGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_CompelGuideID = mSingleData.GetString("CompelGuideID");
        m_Title = mSingleData.GetString("Title");
        m_TNId = mSingleData.GetString("TNId");
        m_Sketch = mSingleData.GetString("Sketch");
        m_TDId = mSingleData.GetString("TDId");
        m_Type = mSingleData.GetInt("Type");
        m_Step = mSingleData.GetInt("Step");
        // m_Coerce is the only column in this row read with GetBool; the other yes-or-no style
        // columns in these tables are ints.
        m_Coerce = mSingleData.GetBool("Coerce");
        // m_NextID and m_Premise are kept as raw strings; this method follows no link from them to
        // other rows.
        m_NextID = mSingleData.GetString("NextID");
        m_Premise = mSingleData.GetString("Premise");
        m_GuideWindowName = mSingleData.GetString("GuideWindowName");
        // m_WaitingTime is an int, while m_GuideWindowPos below is a string, so a position must be
        // parsed by whatever reads it.
        m_WaitingTime = mSingleData.GetInt("WaitingTime");
        m_GuideWindowPos = mSingleData.GetString("GuideWindowPos");
        m_Highlight = mSingleData.GetString("Highlight");
        m_TipContent = mSingleData.GetString("TipContent");
        m_TCId = mSingleData.GetString("TCId");
        // m_GetItem is the only array column here and is read last, after all the scalar columns.
        m_GetItem = mSingleData.GetStringArray("GetItem");
    }
}

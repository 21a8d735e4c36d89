/*
 * Loads one row of the TranslateTable data set into fields, with one string per language column,
 * using the row key passed to LoadData.
 */
using UnityEngine;
using System;
public class TranslateTableGenerate : DataGenerateBase
{
    public string m_key;
    ///<summary>
    ///Chinese
    ///</summary>
    public string m_Chinese;
    ///<summary>
    ///ComplexFont
    ///</summary>
    public string m_ComplexFont;
    ///<summary>
    ///English
    ///</summary>
    public string m_English;
    public override void LoadData(string key)
    {
        DataTable tb = DataManager.GetData("TranslateTable");
        // On a missing key only an error is logged, so every field keeps its earlier value and
        // LoadData returns nothing to signal the failure.
        if(!tb.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("TranslateTableGenerate LoadData Exception Not Fond key ->" + key + "<-");   
            return;
        }
		var data = tb[key];
        m_key = key;
        m_Chinese = data.GetString("Chinese");
        m_ComplexFont = data.GetString("ComplexFont");
        m_English = data.GetString("English");
    }
    
}

/*
 * Loads one RechargTable row, chosen by key, into public fields that are mostly strings, plus
 * three ints. Each call fetches the table again and overwrites the fields in order. A missing key
 * is logged, and all fields keep their previous values.
 */
using UnityEngine;

public class RechargTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_Remark;
    public int m_ServiceType;
    public int m_Sort;
    /// <summary>
    /// m_ProductID1 and m_ProductID2 are read from two separate columns and stored unchanged.
    /// </summary>
    public string m_ProductID1;
    public string m_ProductID2;
    public string m_Name;
    public string m_CustomLabel;
    public int m_QuantitySold;
    /// <summary>
    /// The three price columns are strings, not numbers, so they must be parsed before any
    /// arithmetic or comparison.
    /// </summary>
    public string m_RMB;
    public string m_USD;
    public string m_VietnameseDong;
    /// <summary>
    /// m_IsCardPayment is a string rather than an int or bool, unlike the IsOpen or IsShow style
    /// columns that other tables read with GetInt.
    /// </summary>
    public string m_IsCardPayment;
    public string m_Gift;
    public string m_ShopIcon;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("RechargTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("RechargTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Remark = mSingleData.GetString("Remark");
        m_ServiceType = mSingleData.GetInt("ServiceType");
        m_Sort = mSingleData.GetInt("Sort");
        m_ProductID1 = mSingleData.GetString("ProductID1");
        m_ProductID2 = mSingleData.GetString("ProductID2");
        m_Name = mSingleData.GetString("Name");
        m_CustomLabel = mSingleData.GetString("CustomLabel");
        m_QuantitySold = mSingleData.GetInt("QuantitySold");
        m_RMB = mSingleData.GetString("RMB");
        m_USD = mSingleData.GetString("USD");
        m_VietnameseDong = mSingleData.GetString("VietnameseDong");
        m_IsCardPayment = mSingleData.GetString("IsCardPayment");
        m_Gift = mSingleData.GetString("Gift");
        m_ShopIcon = mSingleData.GetString("ShopIcon");
    }
}

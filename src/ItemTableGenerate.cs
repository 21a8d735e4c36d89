/*
 * Fills an item record from the ItemTable row named by key, copying about two dozen columns into
 * public fields of type string, int or string array. Callers call LoadData and then read the
 * fields. DataManager supplies the table on each call. An unknown key logs an error and leaves the
 * instance as it was, so the fields show only whether this call or an earlier one succeeded.
 */
using UnityEngine;

public class ItemTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_Name;
    public string m_EnName;
    public string m_Tid;
    public int m_Type;
    public string m_Icon;
    public int m_ItemType;
    public string m_Des;
    public string m_DesId;
    public int m_StackMax;
    public int m_IosBoxTime;
    public string m_RMCName;
    public string m_RMCNPro;
    public string m_Rproportion;
    public string m_Unlockrecipe;
    public string m_UseType;
    public string m_UseNum;
    public string[] m_ByBuild;
    public int m_CleanTime;
    public int m_IsSell;
    public int m_SellGold;
    public int m_IsBuy;
    public int m_BuyGold;
    public int m_BuyDiamond;
    public int m_BuyNum;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("ItemTable");
        if (!mKeyValues.ContainsKey(key))
        {
            // The arrows around the key make an empty key or stray spaces visible in the log. For
            // example, the key " 5" logs as "-> 5<-".
            UnityEngine.Debug.LogError("ItemTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        // The indexer is reached only after ContainsKey has confirmed the key, so it always finds
        // a row here.
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Name = mSingleData.GetString("Name");
        m_EnName = mSingleData.GetString("EnName");
        m_Tid = mSingleData.GetString("Tid");
        m_Type = mSingleData.GetInt("Type");
        m_Icon = mSingleData.GetString("Icon");
        m_ItemType = mSingleData.GetInt("ItemType");
        m_Des = mSingleData.GetString("Des");
        m_DesId = mSingleData.GetString("DesId");
        m_StackMax = mSingleData.GetInt("StackMax");
        m_IosBoxTime = mSingleData.GetInt("IosBoxTime");
        m_RMCName = mSingleData.GetString("RMCName");
        m_RMCNPro = mSingleData.GetString("RMCNPro");
        m_Rproportion = mSingleData.GetString("Rproportion");
        m_Unlockrecipe = mSingleData.GetString("Unlockrecipe");
        m_UseType = mSingleData.GetString("UseType");
        m_UseNum = mSingleData.GetString("UseNum");
        // m_ByBuild is the only array column in this row; every other column is read as a single
        // string or int.
        m_ByBuild = mSingleData.GetStringArray("ByBuild");
        m_CleanTime = mSingleData.GetInt("CleanTime");
        // m_IsSell and m_IsBuy are ints, not bools, so checks against them must compare integer
        // values.
        m_IsSell = mSingleData.GetInt("IsSell");
        m_SellGold = mSingleData.GetInt("SellGold");
        m_IsBuy = mSingleData.GetInt("IsBuy");
        m_BuyGold = mSingleData.GetInt("BuyGold");
        m_BuyDiamond = mSingleData.GetInt("BuyDiamond");
        m_BuyNum = mSingleData.GetInt("BuyNum");
    }
}

/// <summary>
/// Copies one SkinTable row, chosen by key, into five ints and two strings that callers read after
/// LoadData. A missing key is logged, and the method returns with every field unchanged.
/// </summary>
public class SkinTableGenerate : DataGenerateBase
{
    public string m_key;
    public int m_Type;
    public int m_CostType;
    public int m_CostCount;
    public string m_Icon;
    public string m_Resource;
    public int m_IsShow;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("SkinTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("SkinTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Type = mSingleData.GetInt("Type");
        m_CostType = mSingleData.GetInt("CostType");
        m_CostCount = mSingleData.GetInt("CostCount");
        m_Icon = mSingleData.GetString("Icon");
        m_Resource = mSingleData.GetString("Resource");
        m_IsShow = mSingleData.GetInt("IsShow");
    }
}

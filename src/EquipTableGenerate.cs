/// <summary>
/// Loads one EquipTable row, chosen by key, into public scalar and array fields. Each call fetches
/// the table again and assigns the columns in declaration order. A key that is not in the table is
/// logged, and the method returns before m_key or any other field is touched, so a reused instance
/// keeps its earlier row.
/// </summary>
public class EquipTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_Name;
    public string m_ResourcePath;
    public int m_EquipType;
    public int m_Rarity;
    public int m_IsDiscard;
    public int m_Durability;
    public string m_DurDecay;
    public string[] m_BaseType;
    public string[] m_BaseNum;
    public string[] m_Fix;
    public int m_IsUseUp;
    public int m_AddBuff;
    public string m_Sound;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("EquipTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("EquipTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Name = mSingleData.GetString("Name");
        m_ResourcePath = mSingleData.GetString("ResourcePath");
        m_EquipType = mSingleData.GetInt("EquipType");
        m_Rarity = mSingleData.GetInt("Rarity");
        m_IsDiscard = mSingleData.GetInt("IsDiscard");
        m_Durability = mSingleData.GetInt("Durability");
        // m_DurDecay is a single string, not a number like m_Durability, so it needs parsing
        // before it can be combined with the durability value.
        m_DurDecay = mSingleData.GetString("DurDecay");
        // m_BaseType and m_BaseNum are separate string arrays, and any pairing of their entries by
        // index is left to the caller.
        m_BaseType = mSingleData.GetStringArray("BaseType");
        m_BaseNum = mSingleData.GetStringArray("BaseNum");
        m_Fix = mSingleData.GetStringArray("Fix");
        m_IsUseUp = mSingleData.GetInt("IsUseUp");
        m_AddBuff = mSingleData.GetInt("AddBuff");
        m_Sound = mSingleData.GetString("Sound");
    }
}

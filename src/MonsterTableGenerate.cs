/// <summary>
/// Loads one MonsterTable row, chosen by key, into public fields holding int stats, float speeds
/// and ranges, area and drop settings, and dialogue strings. Each call fetches the table from
/// DataManager and copies each column with the getter that matches its field type. A key that is
/// not in the table is logged with the arrows around it, and the method returns before any field
/// changes, so a reused instance keeps its previous monster.
/// </summary>
public class MonsterTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_Name;
    public string m_TId;
    public string m_Desc;
    public string m_TDId;
    public int m_Type;
    public int m_HP;
    public int m_ATK;
    public int m_DEF;
    public float m_ATKSpeed;
    public float m_MoveSpeed;
    public float m_waringRange;
    public float m_PursuitRange;
    public float m_WanderRange;
    public int m_AttackType;
    public int m_EscapeType;
    public int m_IsSafeArea;
    public string m_Area;
    public string m_AreaNum;
    public int m_LifeTimeType;
    public int m_RefreshTime;
    public string[] m_DropType;
    public string[] m_DropGroupId;
    public string m_buff;
    public string m_PrefabName;
    public string m_StandDialogue;
    public string m_AttackDialogue;
    public string m_DeadDialogue;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("MonsterTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("MonsterTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Name = mSingleData.GetString("Name");
        m_TId = mSingleData.GetString("TId");
        m_Desc = mSingleData.GetString("Desc");
        m_TDId = mSingleData.GetString("TDId");
        m_Type = mSingleData.GetInt("Type");
        m_HP = mSingleData.GetInt("HP");
        m_ATK = mSingleData.GetInt("ATK");
        m_DEF = mSingleData.GetInt("DEF");
        // Speed and range columns are read with GetFloat, while HP, ATK and DEF above use GetInt,
        // so code that mixes the two groups works across int and float.
        m_ATKSpeed = mSingleData.GetFloat("ATKSpeed");
        m_MoveSpeed = mSingleData.GetFloat("MoveSpeed");
        m_waringRange = mSingleData.GetFloat("waringRange");
        m_PursuitRange = mSingleData.GetFloat("PursuitRange");
        m_WanderRange = mSingleData.GetFloat("WanderRange");
        m_AttackType = mSingleData.GetInt("AttackType");
        m_EscapeType = mSingleData.GetInt("EscapeType");
        m_IsSafeArea = mSingleData.GetInt("IsSafeArea");
        // m_Area and m_AreaNum are both single strings, so any count in m_AreaNum must be parsed
        // by the caller.
        m_Area = mSingleData.GetString("Area");
        m_AreaNum = mSingleData.GetString("AreaNum");
        m_LifeTimeType = mSingleData.GetInt("LifeTimeType");
        m_RefreshTime = mSingleData.GetInt("RefreshTime");
        // m_DropType and m_DropGroupId are separate string arrays, and nothing here checks that
        // their lengths agree.
        m_DropType = mSingleData.GetStringArray("DropType");
        m_DropGroupId = mSingleData.GetStringArray("DropGroupId");
        m_buff = mSingleData.GetString("buff");
        m_PrefabName = mSingleData.GetString("PrefabName");
        // The three dialogue columns are single strings, unlike NPCTableGenerate, which reads its
        // dialogue columns as arrays.
        m_StandDialogue = mSingleData.GetString("StandDialogue");
        m_AttackDialogue = mSingleData.GetString("AttackDialogue");
        m_DeadDialogue = mSingleData.GetString("DeadDialogue");
    }
}

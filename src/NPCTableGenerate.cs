/// <summary>
/// Loads one NPCTable row, chosen by key, into public string, int and string-array fields. Each
/// call fetches the table again and assigns the columns in order. An unknown key is logged, and the
/// method returns before m_key is set, so the earlier values stay.
/// </summary>
public class NPCTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_Name;
    public string m_TNId;
    public int m_NpcType;
    public string m_Describe;
    public string m_Preform;
    public string m_NPCIcon;
    public string m_BuffID;
    public string m_DropID;
    public int m_DropCD;
    public int m_LimitDay;
    public int m_AppearPro;
    public int m_AddedPro;
    public int m_WanderTime;
    public string[] m_WanderDialogue;
    public string[] m_WorkDialogue;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("NPCTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("NPCTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Name = mSingleData.GetString("Name");
        m_TNId = mSingleData.GetString("TNId");
        m_NpcType = mSingleData.GetInt("NpcType");
        m_Describe = mSingleData.GetString("Describe");
        m_Preform = mSingleData.GetString("Preform");
        m_NPCIcon = mSingleData.GetString("NPCIcon");
        // m_BuffID and m_DropID are stored as plain strings; no lookup into another table happens
        // here.
        m_BuffID = mSingleData.GetString("BuffID");
        m_DropID = mSingleData.GetString("DropID");
        m_DropCD = mSingleData.GetInt("DropCD");
        m_LimitDay = mSingleData.GetInt("LimitDay");
        // m_AppearPro and m_AddedPro are ints read directly from their columns, with no range
        // check or scaling applied.
        m_AppearPro = mSingleData.GetInt("AppearPro");
        m_AddedPro = mSingleData.GetInt("AddedPro");
        m_WanderTime = mSingleData.GetInt("WanderTime");
        // Both dialogue columns are read as string arrays, and their lengths may differ.
        m_WanderDialogue = mSingleData.GetStringArray("WanderDialogue");
        m_WorkDialogue = mSingleData.GetStringArray("WorkDialogue");
    }
}

/// <summary>
/// Loads one TillTable row, chosen by key, into public fields that are strings, ints or string
/// arrays. Each call fetches the table from DataManager again and overwrites the fields in order. A
/// key that is not in the table is logged, and the method returns before m_key is set, so earlier
/// values remain.
/// </summary>
public class TillTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_Name;
    public string m_TID;
    public int m_Sort;
    public int m_IsOpen;
    public string m_IconImg;
    public string[] m_ModelName;
    public string[] m_Requirement;
    public string m_TDID;
    public int m_MaxNumber;
    public int m_TitleX;
    public int m_TitleY;
    public int m_Timer;
    public string[] m_OutputID;
    public string[] m_ConsumeID;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("TillTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("TillTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Name = mSingleData.GetString("Name");
        m_TID = mSingleData.GetString("TID");
        m_Sort = mSingleData.GetInt("Sort");
        m_IsOpen = mSingleData.GetInt("IsOpen");
        m_IconImg = mSingleData.GetString("IconImg");
        // m_ModelName and m_Requirement are read whole as arrays, and their lengths do not depend
        // on each other.
        m_ModelName = mSingleData.GetStringArray("ModelName");
        m_Requirement = mSingleData.GetStringArray("Requirement");
        m_TDID = mSingleData.GetString("TDID");
        m_MaxNumber = mSingleData.GetInt("MaxNumber");
        // m_TitleX and m_TitleY are separate int columns and are not combined into a vector here.
        m_TitleX = mSingleData.GetInt("TitleX");
        m_TitleY = mSingleData.GetInt("TitleY");
        m_Timer = mSingleData.GetInt("Timer");
        // m_OutputID and m_ConsumeID are separate arrays with no length check between them.
        m_OutputID = mSingleData.GetStringArray("OutputID");
        m_ConsumeID = mSingleData.GetStringArray("ConsumeID");
    }
}

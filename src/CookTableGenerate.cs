/// <summary>
/// Loads one row of the CookTable data set, chosen by key, into public fields that callers read
/// after calling LoadData. Each call fetches the table from DataManager again and copies each
/// column with the typed getter that matches its field, so a field's C# type decides how its cell
/// is read. A key that is not in the table is logged, and every field keeps its earlier value: null
/// or zero on a new instance, or the previous row on a reused one.
/// </summary>
public class CookTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_Name;
    public string m_Icon;
    public string m_TID;
    public int m_Type;
    public int m_Sort;
    public int m_IsOpen;
    public int m_CookTime;
    public string[] m_FoodMaterial;
    public string[] m_Output;
    public int[] m_OutputNum;
    public int[] m_OutputPro;
    public bool m_IsUnLock;
    public string[] m_LockType;
    public string[] m_LockNum;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("CookTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("CookTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Name = mSingleData.GetString("Name");
        m_Icon = mSingleData.GetString("Icon");
        m_TID = mSingleData.GetString("TID");
        m_Type = mSingleData.GetInt("Type");
        m_Sort = mSingleData.GetInt("Sort");
        m_IsOpen = mSingleData.GetInt("IsOpen");
        m_CookTime = mSingleData.GetInt("CookTime");
        m_FoodMaterial = mSingleData.GetStringArray("FoodMaterial");
        m_Output = mSingleData.GetStringArray("Output");
        // m_Output, m_OutputNum and m_OutputPro are read as three separate arrays, and nothing
        // here checks that their lengths match. m_LockNum below is read as strings, so its values
        // must be parsed before any arithmetic.
        m_OutputNum = mSingleData.GetIntArray("OutputNum");
        m_OutputPro = mSingleData.GetIntArray("OutputPro");
        m_IsUnLock = mSingleData.GetBool("IsUnLock");
        m_LockType = mSingleData.GetStringArray("LockType");
        m_LockNum = mSingleData.GetStringArray("LockNum");
    }
}

/// <summary>
/// Loads one DropTable row, chosen by key, into a name, an int type and three arrays. A missing key
/// is logged, and the previous values stay in place.
/// </summary>
public class DropTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_Name;
    public int m_DropType;
    public string[] m_DropItem;
    public string[] m_DropNum;
    public int[] m_DropPro;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("DropTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("DropTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_Name = mSingleData.GetString("Name");
        m_DropType = mSingleData.GetInt("DropType");
        m_DropItem = mSingleData.GetStringArray("DropItem");
        // m_DropNum holds strings while m_DropPro holds ints, so m_DropNum values need parsing
        // before arithmetic. The three arrays are read separately, with no check that their
        // lengths match.
        m_DropNum = mSingleData.GetStringArray("DropNum");
        m_DropPro = mSingleData.GetIntArray("DropPro");
    }
}

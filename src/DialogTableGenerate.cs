/// <summary>
/// Copies the TID and Des columns of one DialogTable row, chosen by key, into public fields. An
/// unknown key is logged, and the method returns without changing any field.
/// </summary>
public class DialogTableGenerate : DataGenerateBase
{
    public string m_key;
    public string m_TID;
    public string m_Des;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("DialogTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("DialogTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_TID = mSingleData.GetString("TID");
        m_Des = mSingleData.GetString("Des");
    }
}

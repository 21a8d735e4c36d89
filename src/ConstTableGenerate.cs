/*
 * Reads one row of "ConstTable" by key into the key field and three note strings; a missing key
 * logs an error and leaves every field untouched.
 */
using System;

public class ConstTableGenerate : DataGenerateBase
{
	public string m_key;
	public string m_Note;
	public string m_Note1;
	public string m_Note2;

	public override void LoadData(string key)
	{
		DataTable dataTable = DataManager.GetData("ConstTable");
		if (!dataTable.ContainsKey(key))
		{
			UnityEngine.Debug.LogError("ConstTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
			return;
		}

		SingleData singleData = dataTable[key];

		m_key = key;
		m_Note = singleData.GetString("Note");
		m_Note1 = singleData.GetString("Note1");
		m_Note2 = singleData.GetString("Note2");
	}
}

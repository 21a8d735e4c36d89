/*
 * Fills one collection record from the "CollectionTable" data table in the same way: LoadData
 * looks the key up through DataManager and copies each column into a field by column name, reading
 * strings, ints, string arrays, an int array and a float. Fields stay at their defaults until a
 * LoadData call finds its key.
 */
using System;

public class CollectionTableGenerate : DataGenerateBase
{
	public string m_key;
	public string m_Name;
	public string m_NameId;
	public string m_Des;
	public string m_DesId;
	public int m_TitleX;
	public int m_TitleY;
	public int m_Type;
	public string m_SourcesCol;
	public int m_IsRemove;
	public string[] m_Area;
	public string[] m_AreaNum;
	public int[] m_SeasonType;
	public int m_RebirthTime;
	public int m_GHP;
	public string[] m_GetLimit;
	public string[] m_GetItem;
	public string[] m_GetCount;
	public string[] m_GetPro;
	public string[] m_GetEvent;
	public int m_DHP;
	public string m_DeleteLimit;
	public string m_DeleteItem;
	public int m_DeleteCount;
	public string m_SourcesColB;
	public float m_scale;

	public override void LoadData(string key)
	{
		// On a missing key the error is logged and nothing is assigned, so field values from any
		// earlier successful load survive unchanged.
		DataTable dataTable = DataManager.GetData("CollectionTable");
		if (!dataTable.ContainsKey(key))
		{
			UnityEngine.Debug.LogError("CollectionTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
			return;
		}

		SingleData singleData = dataTable[key];

		m_key = key;
		m_Name = singleData.GetString("Name");
		m_NameId = singleData.GetString("NameId");
		m_Des = singleData.GetString("Des");
		m_DesId = singleData.GetString("DesId");
		m_TitleX = singleData.GetInt("TitleX");
		m_TitleY = singleData.GetInt("TitleY");
		m_Type = singleData.GetInt("Type");
		m_SourcesCol = singleData.GetString("SourcesCol");
		m_IsRemove = singleData.GetInt("IsRemove");
		m_Area = singleData.GetStringArray("Area");
		m_AreaNum = singleData.GetStringArray("AreaNum");
		// SeasonType is the only column here read with GetIntArray, and scale below is the only
		// one read with GetFloat; every other column is a string, int or string array.
		m_SeasonType = singleData.GetIntArray("SeasonType");
		m_RebirthTime = singleData.GetInt("RebirthTime");
		m_GHP = singleData.GetInt("GHP");
		m_GetLimit = singleData.GetStringArray("GetLimit");
		m_GetItem = singleData.GetStringArray("GetItem");
		m_GetCount = singleData.GetStringArray("GetCount");
		m_GetPro = singleData.GetStringArray("GetPro");
		m_GetEvent = singleData.GetStringArray("GetEvent");
		m_DHP = singleData.GetInt("DHP");
		m_DeleteLimit = singleData.GetString("DeleteLimit");
		m_DeleteItem = singleData.GetString("DeleteItem");
		m_DeleteCount = singleData.GetInt("DeleteCount");
		m_SourcesColB = singleData.GetString("SourcesColB");
		m_scale = singleData.GetFloat("scale");
	}
}

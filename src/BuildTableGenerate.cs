/*
 * Fills one building record from the "BuildTable" data table: LoadData looks the given key up
 * through DataManager and, when the row exists, copies each named column into the matching public
 * field, using the string, int or string-array reader that fits the field's type. Callers must
 * call LoadData before reading any field; until then the fields keep their defaults, which are
 * null strings and arrays and zero ints.
 */
using System;

public class BuildTableGenerate : DataGenerateBase
{
	public string m_key;
	public string m_MainID;
	public string m_NextID;
	public string m_Name;
	public string m_TID;
	public int m_Type;
	public int m_Type1;
	public int m_Type2;
	public int m_Sort;
	public int m_MaxLV;
	public int m_IsOpen;
	public string m_IconImg;
	public string m_ModelName;
	public string[] m_Requirement;
	public string m_Science;
	public string m_Unlock;
	public string m_Des;
	public string m_TDID;
	public int m_MaxNumber;
	public int m_Population;
	public int m_IsStay;
	public int m_InPeople;
	public int m_TitleX;
	public int m_TitleY;
	public string m_RangeType;
	public string m_RangeNum;
	public int m_Timer;
	public string[] m_Output;
	public string[] m_Consume;
	public int m_BuildHP;
	public int m_BuildDEF;
	public int m_BuildATK;
	public int m_IsDemolish;
	public string m_WreckItem;
	public string[] m_Wreck;

	/// <summary>
	/// When the key is absent an error is logged and the method returns early, so every field,
	/// m_key included, keeps whatever value it held before the call; a second LoadData with a bad
	/// key on an already loaded object therefore leaves the previous record in place.
	/// </summary>
	public override void LoadData(string key)
	{
		DataTable dataTable = DataManager.GetData("BuildTable");
		if (!dataTable.ContainsKey(key))
		{
			UnityEngine.Debug.LogError("BuildTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
			return;
		}

		SingleData singleData = dataTable[key];

		// m_key is assigned only after the lookup succeeds, so it always names the row the other
		// fields were read from.
		m_key = key;
		m_MainID = singleData.GetString("MainID");
		m_NextID = singleData.GetString("NextID");
		m_Name = singleData.GetString("Name");
		m_TID = singleData.GetString("TID");
		m_Type = singleData.GetInt("Type");
		m_Type1 = singleData.GetInt("Type1");
		m_Type2 = singleData.GetInt("Type2");
		m_Sort = singleData.GetInt("Sort");
		m_MaxLV = singleData.GetInt("MaxLV");
		m_IsOpen = singleData.GetInt("IsOpen");
		m_IconImg = singleData.GetString("IconImg");
		m_ModelName = singleData.GetString("ModelName");
		m_Requirement = singleData.GetStringArray("Requirement");
		m_Science = singleData.GetString("Science");
		m_Unlock = singleData.GetString("Unlock");
		m_Des = singleData.GetString("Des");
		m_TDID = singleData.GetString("TDID");
		m_MaxNumber = singleData.GetInt("MaxNumber");
		m_Population = singleData.GetInt("Population");
		m_IsStay = singleData.GetInt("IsStay");
		m_InPeople = singleData.GetInt("InPeople");
		m_TitleX = singleData.GetInt("TitleX");
		m_TitleY = singleData.GetInt("TitleY");
		m_RangeType = singleData.GetString("RangeType");
		m_RangeNum = singleData.GetString("RangeNum");
		m_Timer = singleData.GetInt("Timer");
		m_Output = singleData.GetStringArray("Output");
		m_Consume = singleData.GetStringArray("Consume");
		m_BuildHP = singleData.GetInt("BuildHP");
		m_BuildDEF = singleData.GetInt("BuildDEF");
		m_BuildATK = singleData.GetInt("BuildATK");
		m_IsDemolish = singleData.GetInt("IsDemolish");
		m_WreckItem = singleData.GetString("WreckItem");
		m_Wreck = singleData.GetStringArray("Wreck");
	}
}

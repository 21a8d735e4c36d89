/*
 * Loads one buff definition from the "BuffTable" data table into public fields: text ids, icon,
 * several int settings, two int arrays and two float timings. An unknown key logs an error and
 * returns before any field is written.
 */
using System;
using UnityEngine;



public  class BuffTableGenerate : DataGenerateBase
{
	public string m_key;
	public string m_Name;
	public string m_TNId;
	public string m_Des;
	public string m_TDId;
	public string m_Icon;
	public int m_AddType;
	public int m_Position;
	public int m_IsNative;
	public int m_WarpNum;
	public int[] m_EffectType;
	public int[] m_effectParam1;
	public float m_PersistTime;
	public float m_DeltaTime;

	public override void LoadData(string key) {

				DataTable dt = DataManager.GetData("BuffTable");
		// LoadData returns nothing, so this log is the only sign that the key was missing.
		if ( !dt.ContainsKey( key ) ) {
		    Debug.LogError("BuffTableGenerate LoadData Exception Not Fond key ->"+ key +"<-");
			return;
		}
		
				
		SingleData sd = dt[key];
				m_key = key;
				m_Name = sd.GetString( "Name");
				m_TNId = sd.GetString( "TNId");
				m_Des = sd.GetString( "Des");
				m_TDId = sd.GetString( "TDId");
				m_Icon = sd.GetString( "Icon");
				m_AddType = sd.GetInt( "AddType");
				m_Position = sd.GetInt( "Position");
				m_IsNative = sd.GetInt( "IsNative");
				m_WarpNum = sd.GetInt( "WarpNum");
				m_EffectType = sd.GetIntArray( "EffectType");
				// Column names are case-sensitive keys, so the lowercase "effectParam1" must match
				// the table spelling.
				m_effectParam1 = sd.GetIntArray( "effectParam1");
				m_PersistTime = sd.GetFloat( "PersistTime");
				m_DeltaTime = sd.GetFloat( "DeltaTime");
			}
}

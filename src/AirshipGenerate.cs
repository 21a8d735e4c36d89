/*
 * Copies one row of the "Airship" data table, chosen by key, into this object's public fields; an
 * unknown key logs an error and returns before any field changes.
 */
using System;
using UnityEngine;



public  class AirshipGenerate : DataGenerateBase
{
	public string m_key;
	public string[] m_Condition;
	public string m_Name;
	public string m_TNId;
	public int m_Type;

	public override void LoadData(string key) {

				DataTable dt = DataManager.GetData("Airship");
		if ( !dt.ContainsKey( key ) ) {
		    Debug.LogError("AirshipGenerate LoadData Exception Not Fond key ->"+ key +"<-");
			return;
		}
		
				
		SingleData sd = dt[key];
				m_key = key;
				// Condition is read as a string array, so one row can list several conditions.
				m_Condition = sd.GetStringArray( "Condition");
				m_Name = sd.GetString( "Name");
				m_TNId = sd.GetString( "TNId");
				m_Type = sd.GetInt( "Type");
			}
}

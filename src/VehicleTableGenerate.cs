/*
 * Loads one row of the VehicleTable data set into fields: LoadData finds the row by key, stores
 * the key, then copies Name, the speedAdd and DepotAdd integers read with GetInt, and the CookId,
 * Icon and Res strings.
 */
using UnityEngine;
using System;
public class VehicleTableGenerate : DataGenerateBase
{
    /// <summary>
    /// 名称
    /// </summary>
    public string m_key;
    ///<summary>
    ///名称
    ///</summary>
    public string m_Name;
    ///<summary>
    ///速度提升
    ///</summary>
    public int m_speedAdd;
    ///<summary>
    ///仓量
    ///</summary>
    public int m_DepotAdd;
    ///<summary>
    ///解锁糖果
    ///</summary>
    public string m_CookId;
    ///<summary>
    ///icon
    ///</summary>
    public string m_Icon;
    ///<summary>
    ///资源
    ///</summary>
    public string m_Res;
    public override void LoadData(string key)
    {
        DataTable tb = DataManager.GetData("VehicleTable");
        // A missing key logs an error and returns early, leaving every field at its previous
        // value, and no result reports the failure to the caller.
        if(!tb.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("VehicleTableGenerate LoadData Exception Not Fond key ->" + key + "<-");   
            return;
        }
		var data = tb[key];
        m_key = key;
        m_Name = data.GetString("Name");
        m_speedAdd = data.GetInt("speedAdd");
        m_DepotAdd = data.GetInt("DepotAdd");
        m_CookId = data.GetString("CookId");
        m_Icon = data.GetString("Icon");
        m_Res = data.GetString("Res");
    }
    
}

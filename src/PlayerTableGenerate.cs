/*
 * Loads one PlayerTable row, chosen by key, into stats, limits and a starting position. The
 * UnityEngine import supplies Vector3, the type of m_initPos. Each call fetches the table from
 * DataManager and copies each column with the getter that matches its field: GetInt, GetFloat or
 * GetVector3. A key that is not in the table is logged, and no field changes.
 */
using UnityEngine;

public class PlayerTableGenerate : DataGenerateBase
{
    public string m_key;
    public int m_HP;
    public int m_ATK;
    public int m_DEF;
    public int m_feedDegree;
    public int m_hungerJ1;
    public int m_hungerJ2;
    public float m_moveSpeed;
    /// <summary>
    /// Vector3 is a struct, so m_initPos holds its own copy of the value GetVector3 returns.
    /// </summary>
    public Vector3 m_initPos;
    public int m_workPower;
    public int m_leadership;
    public float m_ATKSpeed;
    public float m_waringRange;
    /// <summary>
    /// m_AttackDis is an int, while m_waringRange just above it is a float.
    /// </summary>
    public int m_AttackDis;
    public int m_MaxCommandValue;
    public int m_MaxElectricity;
    public int m_MaxWater;
    public int m_MaxOxygen;
    public int m_MaxPopulation;
    public int m_MaxO2;
    public int m_MaxImmunity;

    public override void LoadData(string key)
    {
        DataTable mKeyValues = DataManager.GetData("PlayerTable");
        if (!mKeyValues.ContainsKey(key))
        {
            UnityEngine.Debug.LogError("PlayerTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }
        SingleData mSingleData = mKeyValues[key];
        m_key = key;
        m_HP = mSingleData.GetInt("HP");
        m_ATK = mSingleData.GetInt("ATK");
        m_DEF = mSingleData.GetInt("DEF");
        m_feedDegree = mSingleData.GetInt("feedDegree");
        m_hungerJ1 = mSingleData.GetInt("hungerJ1");
        m_hungerJ2 = mSingleData.GetInt("hungerJ2");
        m_moveSpeed = mSingleData.GetFloat("moveSpeed");
        m_initPos = mSingleData.GetVector3("initPos");
        m_workPower = mSingleData.GetInt("workPower");
        m_leadership = mSingleData.GetInt("leadership");
        m_ATKSpeed = mSingleData.GetFloat("ATKSpeed");
        m_waringRange = mSingleData.GetFloat("waringRange");
        m_AttackDis = mSingleData.GetInt("AttackDis");
        m_MaxCommandValue = mSingleData.GetInt("MaxCommandValue");
        m_MaxElectricity = mSingleData.GetInt("MaxElectricity");
        m_MaxWater = mSingleData.GetInt("MaxWater");
        // m_MaxOxygen and m_MaxO2 are read from two different columns, "MaxOxygen" and "MaxO2", so
        // they can hold different values.
        m_MaxOxygen = mSingleData.GetInt("MaxOxygen");
        m_MaxPopulation = mSingleData.GetInt("MaxPopulation");
        m_MaxO2 = mSingleData.GetInt("MaxO2");
        m_MaxImmunity = mSingleData.GetInt("MaxImmunity");
    }
}

// Replacement for the UI/app framework's DataGenerateManager<T> (stand-in): typed table rows, made once per key.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows of the table named typeof(T).Name minus "Generate" (ItemTableGenerate: ItemTable), each
/// filled by T.LoadData(key) on first use and cached until CleanCache or Engine.Reset.
/// </summary>
public static class DataGenerateManager<T> where T : DataGenerateBase, new()
{
    static readonly Dictionary<string, T> s_rows = new Dictionary<string, T>();

    static DataGenerateManager()
    {
        Engine.OnReset += CleanCache;
    }

    public static T GetData(string key)
    {
        T row;
        if (key == null || !s_rows.TryGetValue(key, out row))
        {
            row = new T();
            row.LoadData(key);
            if (key != null)
            {
                s_rows.Add(key, row);
            }
        }
        return row;
    }

    /// <summary>Every row of the table, by key, in file order.</summary>
    public static Dictionary<string, T> GetAllData()
    {
        Dictionary<string, T> all = new Dictionary<string, T>();
        foreach (string key in DataManager.GetData(TableName).TableIDs)
        {
            all.Add(key, GetData(key));
        }
        return all;
    }

    public static void CleanCache()
    {
        s_rows.Clear();
    }

    static string TableName
    {
        get
        {
            string name = typeof(T).Name;
            return name.EndsWith("Generate") ? name.Substring(0, name.Length - "Generate".Length) : name;
        }
    }
}

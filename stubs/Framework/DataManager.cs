// Replacement for the UI/app framework's DataManager (stand-in): loads the data tables from Resources/Data.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Tables are read once from Resources/Data/&lt;tableName&gt;.txt and kept until Engine.Reset.
/// </summary>
public static class DataManager
{
    static readonly Dictionary<string, DataTable> s_tables = new Dictionary<string, DataTable>();

    static DataManager()
    {
        Engine.OnReset += s_tables.Clear;
    }

    public static DataTable GetData(string tableName)
    {
        DataTable table;
        if (!s_tables.TryGetValue(tableName, out table))
        {
            string path = Path.Combine(Engine.ResourcesPath, "Data", tableName + ".txt");
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Data table " + tableName + " not found: " + path, path);
            }
            table = DataTable.Parse(tableName, File.ReadAllText(path));
            s_tables.Add(tableName, table);
        }
        return table;
    }
}

// Replacement for the UI/app framework's DataTable (stand-in): one data table, its rows by key.
using System;
using System.Collections.Generic;

/// <summary>
/// Parsed from tab-separated text: line 1 the column names, then one row a line, the first
/// column the row's key. TableIDs lists the keys in file order.
/// </summary>
public class DataTable
{
    readonly string m_tableName;
    public readonly List<string> TableIDs = new List<string>();
    readonly Dictionary<string, SingleData> m_rows = new Dictionary<string, SingleData>();

    DataTable(string tableName)
    {
        m_tableName = tableName;
    }

    public SingleData this[string key]
    {
        get
        {
            SingleData row;
            if (!m_rows.TryGetValue(key, out row))
            {
                throw new KeyNotFoundException("Table " + m_tableName + " has no row " + key);
            }
            return row;
        }
    }

    public bool ContainsKey(string key)
    {
        return key != null && m_rows.ContainsKey(key);
    }

    internal static DataTable Parse(string tableName, string text)
    {
        DataTable table = new DataTable(tableName);
        string[] lines = text.Replace("\r", "").Split('\n');
        string[] columns = lines[0].Split('\t');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            string[] cells = lines[i].Split('\t');
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int c = 0; c < columns.Length; c++)
            {
                values[columns[c].Trim()] = c < cells.Length ? cells[c].Trim() : "";
            }
            string key = cells[0].Trim();
            if (table.m_rows.ContainsKey(key))
            {
                throw new FormatException("Table " + tableName + " has row " + key + " twice");
            }
            table.m_rows.Add(key, new SingleData(tableName, key, values));
            table.TableIDs.Add(key);
        }
        return table;
    }
}

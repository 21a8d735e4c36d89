// Replacement for the UI/app framework's SingleData (stand-in): one row of a data table, read by column name.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A row's cells as text. Empty cells read as 0, false, "" or an empty array; array cells are
/// split by '|'. A missing column or a bad number is an error naming table, row and column.
/// </summary>
public class SingleData
{
    readonly string m_tableName;
    readonly string m_key;
    readonly Dictionary<string, string> m_values;

    internal SingleData(string tableName, string key, Dictionary<string, string> values)
    {
        m_tableName = tableName;
        m_key = key;
        m_values = values;
    }

    public string GetString(string column)
    {
        string value;
        if (!m_values.TryGetValue(column, out value))
        {
            throw new KeyNotFoundException("Table " + m_tableName + " row " + m_key + " has no column " + column);
        }
        return value;
    }

    public int GetInt(string column)
    {
        return Parse(column, ParseInt);
    }

    public float GetFloat(string column)
    {
        return Parse(column, ParseFloat);
    }

    public bool GetBool(string column)
    {
        string value = GetString(column);
        return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
    }

    public string[] GetStringArray(string column)
    {
        return Split(GetString(column));
    }

    public int[] GetIntArray(string column)
    {
        return Parse(column, value => Array.ConvertAll(Split(value), ParseInt));
    }

    /// <summary>"x|y|z".</summary>
    public Vector3 GetVector3(string column)
    {
        return Parse(column, value =>
        {
            float[] parts = Array.ConvertAll(Split(value), ParseFloat);
            return parts.Length == 0 ? Vector3.zero : new Vector3(parts[0], parts[1], parts[2]);
        });
    }

    T Parse<T>(string column, Func<string, T> parse)
    {
        string value = GetString(column);
        try
        {
            return parse(value);
        }
        catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
        {
            throw new FormatException("Table " + m_tableName + " row " + m_key + " column " + column + ": bad value \"" + value + "\"", e);
        }
    }

    static string[] Split(string value)
    {
        return value.Length == 0 ? new string[0] : value.Split('|');
    }

    static int ParseInt(string value)
    {
        return value.Length == 0 ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
    }

    static float ParseFloat(string value)
    {
        return value.Length == 0 ? 0f : float.Parse(value, CultureInfo.InvariantCulture);
    }
}

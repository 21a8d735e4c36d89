// Replacement for the UI/app framework's RecordManager (stand-in): saved game records as JSON files under persistentDataPath/Saves.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// A record is a set of key -> value kept in Saves/&lt;record&gt;.json (values as JSON), read on
/// first use and written on every change. The game's deletes of persistentDataPath/Record (the
/// recordings) don't reach it; a record whose file was deleted reads empty.
/// </summary>
public static class RecordManager
{
    const string CollectionRecordSuffix = "CollectionData";

    static readonly Dictionary<string, JObject> s_records = new Dictionary<string, JObject>();
    static readonly JsonSerializer s_serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        Converters = { new Vector3Converter() },
    });

    static RecordManager()
    {
        Engine.OnReset += s_records.Clear;
    }

    static string RecordDirectory
    {
        get { return Path.Combine(Application.persistentDataPath, "Saves"); }
    }

    public static void SaveRecord<T>(string record, string key, T value)
    {
        JObject data = GetRecord(record);
        data[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value, s_serializer);
        Write(record, data);
    }

    public static int GetIntRecord(string record, string key, int defaultValue)
    {
        return GetTRecord(record, key, defaultValue);
    }

    public static float GetFloatRecord(string record, string key, float defaultValue)
    {
        return GetTRecord(record, key, defaultValue);
    }

    public static bool GetBoolRecord(string record, string key, bool defaultValue)
    {
        return GetTRecord(record, key, defaultValue);
    }

    public static string GetStringRecord(string record, string key, string defaultValue)
    {
        return GetTRecord(record, key, defaultValue);
    }

    public static Vector3 GetVector3Record(string record, string key, Vector3 defaultValue)
    {
        return GetTRecord(record, key, defaultValue);
    }

    /// <summary>The value saved under key, or defaultValue when there is none.</summary>
    public static T GetTRecord<T>(string record, string key, T defaultValue)
    {
        JToken token;
        if (!GetRecord(record).TryGetValue(key, out token))
        {
            return defaultValue;
        }
        return token.ToObject<T>(s_serializer);
    }

    public static void CleanRecord(string record)
    {
        s_records.Remove(record);
        if (File.Exists(RecordPath(record)))
        {
            File.Delete(RecordPath(record));
        }
    }

    public static void CleanRecordKey(string record, string key)
    {
        JObject data = GetRecord(record);
        if (data.Remove(key))
        {
            Write(record, data);
        }
    }

    /// <summary>Every saved record, name -> its JSON text (the cloud save).</summary>
    public static Dictionary<string, object> GetRecordData()
    {
        Dictionary<string, object> all = new Dictionary<string, object>();
        foreach (string record in SavedRecordNames())
        {
            all[record] = GetRecord(record).ToString(Formatting.None);
        }
        return all;
    }

    /// <summary>
    /// Restores records from a cloud save: name -> JSON text (or a JSON object); each is written.
    /// </summary>
    public static void SetRecordData(Dictionary<string, object> records)
    {
        foreach (KeyValuePair<string, object> record in records)
        {
            JObject data = record.Value as JObject
                ?? (record.Value is string ? JObject.Parse((string)record.Value) : JObject.FromObject(record.Value, s_serializer));
            s_records[record.Key] = data;
            Write(record.Key, data);
        }
    }

    /// <summary>The collection records (names ending "CollectionData") as one JSON text.</summary>
    public static string GetCollectionData()
    {
        Dictionary<string, object> collections = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> record in GetRecordData())
        {
            if (record.Key.EndsWith(CollectionRecordSuffix))
            {
                collections.Add(record.Key, record.Value);
            }
        }
        return JsonConvert.SerializeObject(collections);
    }

    /// <summary>Restores the collection records from the text GetCollectionData made.</summary>
    public static void SetCollectionStr(string collectionData)
    {
        SetRecordData(JsonTool.JsonToDic(collectionData));
    }

    static string RecordPath(string record)
    {
        return Path.Combine(RecordDirectory, record + ".json");
    }

    static JObject GetRecord(string record)
    {
        string path = RecordPath(record);
        JObject data;
        if (!s_records.TryGetValue(record, out data) || !File.Exists(path))
        {
            data = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            s_records[record] = data;
        }
        return data;
    }

    static void Write(string record, JObject data)
    {
        Directory.CreateDirectory(RecordDirectory);
        File.WriteAllText(RecordPath(record), data.ToString(Formatting.Indented));
    }

    static IEnumerable<string> SavedRecordNames()
    {
        if (!Directory.Exists(RecordDirectory))
        {
            return new string[0];
        }
        return Array.ConvertAll(Directory.GetFiles(RecordDirectory, "*.json"), Path.GetFileNameWithoutExtension);
    }

    /// <summary>Vector3 as {"x":..,"y":..,"z":..}.</summary>
    class Vector3Converter : JsonConverter<Vector3>
    {
        public override void WriteJson(JsonWriter writer, Vector3 value, JsonSerializer serializer)
        {
            new JObject { ["x"] = value.x, ["y"] = value.y, ["z"] = value.z }.WriteTo(writer);
        }

        public override Vector3 ReadJson(JsonReader reader, Type objectType, Vector3 existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            JObject o = JObject.Load(reader);
            return new Vector3((float)o["x"], (float)o["y"], (float)o["z"]);
        }
    }
}

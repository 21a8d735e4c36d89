// Replacement for the UI/app framework's JsonTool (stand-in): JSON helpers (Newtonsoft.Json).
using System.Collections.Generic;
using Newtonsoft.Json;

public static class JsonTool
{
    /// <summary>A JSON object as name -> value (nested objects stay JSON objects); empty for empty text.</summary>
    public static Dictionary<string, object> JsonToDic(string json)
    {
        return JsonConvert.DeserializeObject<Dictionary<string, object>>(json) ?? new Dictionary<string, object>();
    }
}

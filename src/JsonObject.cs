/*
 * A string-keyed bag of save values, plus a typed reader for it that falls back to a default.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace Mimenia.SDK.Tools
{
    /// <summary>A small keyed part of the save.</summary>
    public class JsonObject : Dictionary<string, object> { }

    public static class JSONHelper
    {
        public static T Get<T>(JsonObject json, string key, T defaultValue)
        {
            if (json == null || !json.TryGetValue(key, out var value)) return defaultValue;
            // Values just read from JSON are JsonElements and are deserialized to T; values set in
            // code are cast directly.
            return value is JsonElement element ? element.Deserialize<T>() : (T)value;
        }
    }
}

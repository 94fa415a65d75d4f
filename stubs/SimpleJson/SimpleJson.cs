// Stand-in for the SimpleJson library that the Pomelo Unity client ships (namespace SimpleJson),
// with the members the game calls, including its own additions Parse, ParseArray, GetField and
// HasField. Parsing and writing are handed to System.Text.Json. Numbers keep their text form
// (stored as decimal, so 1500 stays "1500"); booleans print as C# does ("True").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
    /// <summary>A JSON object: a string-keyed dictionary whose ToString is its JSON text.</summary>
    public class JsonObject : Dictionary<string, object>
    {
        /// <summary>Returns the stored value; a missing field throws.</summary>
        public object GetField(string key)
        {
            return this[key];
        }

        public bool HasField(string key)
        {
            return ContainsKey(key);
        }

        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }
    }

    /// <summary>A JSON array: a list whose ToString is its JSON text.</summary>
    public class JsonArray : List<object>
    {
        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }
    }

    public static class SimpleJson
    {
        /// <summary>Parses JSON text to a JsonObject, JsonArray, string, decimal, bool or null.</summary>
        public static object DeserializeObject(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return Convert(document.RootElement);
            }
        }

        public static T DeserializeObject<T>(string json)
        {
            return (T)DeserializeObject(json);
        }

        /// <summary>Parses text that must be a JSON object; anything else throws.</summary>
        public static JsonObject Parse(string json)
        {
            return (JsonObject)DeserializeObject(json);
        }

        /// <summary>Parses text that must be a JSON array; anything else throws.</summary>
        public static JsonArray ParseArray(string json)
        {
            return (JsonArray)DeserializeObject(json);
        }

        public static string SerializeObject(object value)
        {
            StringBuilder builder = new StringBuilder();
            Write(builder, value);
            return builder.ToString();
        }

        static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject obj = new JsonObject();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj[property.Name] = Convert(property.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    JsonArray array = new JsonArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(Convert(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    decimal number;
                    if (element.TryGetDecimal(out number))
                    {
                        return number;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        static void Write(StringBuilder builder, object value)
        {
            if (value == null)
            {
                builder.Append("null");
            }
            else if (value is string || value is char || value is Enum)
            {
                builder.Append(JsonSerializer.Serialize(value.ToString()));
            }
            else if (value is bool)
            {
                builder.Append((bool)value ? "true" : "false");
            }
            else if (value is IDictionary)
            {
                builder.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    if (!first)
                    {
                        builder.Append(',');
                    }
                    first = false;
                    builder.Append(JsonSerializer.Serialize(entry.Key.ToString())).Append(':');
                    Write(builder, entry.Value);
                }
                builder.Append('}');
            }
            else if (value is IEnumerable)
            {
                builder.Append('[');
                bool first = true;
                foreach (object item in (IEnumerable)value)
                {
                    if (!first)
                    {
                        builder.Append(',');
                    }
                    first = false;
                    Write(builder, item);
                }
                builder.Append(']');
            }
            else if (value is IConvertible)
            {
                builder.Append(((IConvertible)value).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                builder.Append(JsonSerializer.Serialize(value.ToString()));
            }
        }
    }
}


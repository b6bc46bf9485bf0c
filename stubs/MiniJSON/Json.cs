// Stand-in for the MiniJSON script (MiniJSON.Json), on Newtonsoft.Json. JsonCodec here is the one
// implementation behind it and behind Facebook.MiniJSON.Json and UnityEngine.Purchasing.MiniJson.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    /// <summary>
    /// Wraps one JsonCodec. Decoding walks Newtonsoft.Json tokens into Dictionary&lt;string,
    /// object&gt;, List&lt;object&gt;, long, double, bool, string or null, and skips comments. It
    /// answers null on any JsonException or when text is left after the value. Encoding tests the
    /// value's type in a fixed order, so a string or dictionary is caught before the IEnumerable
    /// case that would also match it.
    /// </summary>
    public static class Json
    {
        /// <summary>Dictionary&lt;string, object&gt; for an object, List&lt;object&gt; for an array, long,
        /// double, bool, string or null; null when the text is null or not JSON.</summary>
        public static object Deserialize(string p_json) { return JsonCodec.Decode(p_json); }

        /// <summary>JSON text of dictionaries, lists, numbers, bools, strings and null (anything else as
        /// its ToString()).</summary>
        public static string Serialize(object p_value) { return JsonCodec.Encode(p_value); }
    }

    /// <summary>The shared JSON reader and writer of the three MiniJSON entry points.</summary>
    internal static class JsonCodec
    {
        public static object Decode(string p_json)
        {
            if (p_json == null) return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(p_json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    if (!reader.Read()) return null;
                    object value = ReadValue(reader);
                    // Text after the value (other than whitespace and comments) makes it not JSON.
                    while (reader.Read())
                        if (reader.TokenType != JsonToken.Comment) return null;
                    return value;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ReadValue(JsonReader p_reader)
        {
            switch (p_reader.TokenType)
            {
                case JsonToken.StartObject:
                    var dict = new Dictionary<string, object>();
                    while (p_reader.Read() && p_reader.TokenType != JsonToken.EndObject)
                    {
                        if (p_reader.TokenType == JsonToken.Comment) continue;
                        string key = (string)p_reader.Value;
                        if (!p_reader.Read()) throw new JsonReaderException("Unexpected end of object");
                        dict[key] = ReadValue(p_reader);
                    }
                    return dict;
                case JsonToken.StartArray:
                    var list = new List<object>();
                    while (p_reader.Read() && p_reader.TokenType != JsonToken.EndArray)
                    {
                        if (p_reader.TokenType == JsonToken.Comment) continue;
                        list.Add(ReadValue(p_reader));
                    }
                    return list;
                case JsonToken.Integer:
                    // Integers beyond long come as BigInteger; they are kept as double.
                    if (p_reader.Value is BigInteger) return (double)(BigInteger)p_reader.Value;
                    return Convert.ToInt64(p_reader.Value, CultureInfo.InvariantCulture);
                case JsonToken.Float:
                    return Convert.ToDouble(p_reader.Value, CultureInfo.InvariantCulture);
                case JsonToken.String:
                case JsonToken.Boolean:
                    return p_reader.Value;
                case JsonToken.Null:
                case JsonToken.Undefined:
                    return null;
                case JsonToken.Comment:
                    if (!p_reader.Read()) throw new JsonReaderException("Unexpected end of text");
                    return ReadValue(p_reader);
                default:
                    throw new JsonReaderException("Unexpected token " + p_reader.TokenType);
            }
        }

        public static string Encode(object p_value)
        {
            var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new JsonTextWriter(text))
            {
                WriteValue(writer, p_value);
            }
            return text.ToString();
        }

        private static void WriteValue(JsonWriter p_writer, object p_value)
        {
            if (p_value == null) { p_writer.WriteNull(); return; }
            if (p_value is string) { p_writer.WriteValue((string)p_value); return; }
            if (p_value is bool) { p_writer.WriteValue((bool)p_value); return; }
            if (p_value is char) { p_writer.WriteValue(p_value.ToString()); return; }
            // Enums are written by name, as their ToString().
            if (p_value is Enum) { p_writer.WriteValue(p_value.ToString()); return; }
            if (p_value is JToken) { ((JToken)p_value).WriteTo(p_writer); return; }
            if (p_value is sbyte || p_value is byte || p_value is short || p_value is ushort
                || p_value is int || p_value is uint || p_value is long)
            {
                p_writer.WriteValue(Convert.ToInt64(p_value, CultureInfo.InvariantCulture));
                return;
            }
            if (p_value is ulong) { p_writer.WriteValue((ulong)p_value); return; }
            if (p_value is float) { p_writer.WriteValue((float)p_value); return; }
            if (p_value is double) { p_writer.WriteValue((double)p_value); return; }
            if (p_value is decimal) { p_writer.WriteValue((decimal)p_value); return; }
            var dict = p_value as IDictionary;
            if (dict != null)
            {
                p_writer.WriteStartObject();
                foreach (DictionaryEntry entry in dict)
                {
                    p_writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    WriteValue(p_writer, entry.Value);
                }
                p_writer.WriteEndObject();
                return;
            }
            var items = p_value as IEnumerable;
            if (items != null)
            {
                p_writer.WriteStartArray();
                foreach (object item in items) WriteValue(p_writer, item);
                p_writer.WriteEndArray();
                return;
            }
            p_writer.WriteValue(Convert.ToString(p_value, CultureInfo.InvariantCulture));
        }
    }
}

// Stand-in for JsonFx's JsonFx.Json (JsonReader, JsonDataWriter, JsonWriterSettings), on
// Newtonsoft.Json: public fields and properties, enums by name; a read replaces the collections an
// object's constructor made, so what was written reads back the same.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Json
{
    public class JsonWriterSettings
    {
        /// <summary>Indented output when true.</summary>
        public bool PrettyPrint { get; set; }
    }

    public class JsonDataWriter
    {
        private readonly JsonWriterSettings m_settings;

        public JsonDataWriter(JsonWriterSettings p_settings)
        {
            m_settings = p_settings ?? new JsonWriterSettings();
        }

        public void Serialize(TextWriter p_output, object p_data)
        {
            JsonSerializer serializer = JsonSerializer.Create(JsonReader.Settings);
            serializer.Formatting = m_settings.PrettyPrint ? Formatting.Indented : Formatting.None;
            serializer.Serialize(p_output, p_data);
        }
    }

    public static class JsonReader
    {
        internal static JsonSerializerSettings Settings
        {
            get
            {
                var settings = new JsonSerializerSettings
                {
                    ObjectCreationHandling = ObjectCreationHandling.Replace,
                    DateParseHandling = DateParseHandling.None,
                };
                settings.Converters.Add(new StringEnumConverter());
                return settings;
            }
        }

        /// <summary>The object of type T the JSON text describes (default(T) for empty text).</summary>
        public static T Deserialize<T>(string p_json)
        {
            return JsonConvert.DeserializeObject<T>(p_json, Settings);
        }
    }
}

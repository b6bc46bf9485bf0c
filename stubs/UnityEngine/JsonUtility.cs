// Stand-in for the Unity engine's JsonUtility, on Newtonsoft.Json: the fields Unity serializes
// (public or [SerializeField]) and no properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private sealed class UnityFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type p_type)
            {
                if (p_type.IsPrimitive || p_type == typeof(string) || p_type.IsEnum) return base.GetSerializableMembers(p_type);
                return EngineLoop.SerializedFields(p_type).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo p_member, MemberSerialization p_serialization)
            {
                JsonProperty property = base.CreateProperty(p_member, p_serialization);
                property.Readable = property.Writable = true;
                // Fields holding engine objects are left out of the JSON and left unchanged when
                // it is read, unlike Unity's JsonUtility, which writes them as instance IDs.
                if (typeof(Object).IsAssignableFrom(property.PropertyType)) property.Ignored = true;
                return property;
            }
        }

        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object p_object) { return ToJson(p_object, false); }

        public static string ToJson(object p_object, bool p_prettyPrint)
        {
            return JsonConvert.SerializeObject(p_object, p_prettyPrint ? Formatting.Indented : Formatting.None, Settings);
        }

        public static T FromJson<T>(string p_json) { return (T)FromJson(p_json, typeof(T)); }

        public static object FromJson(string p_json, Type p_type) { return JsonConvert.DeserializeObject(p_json, p_type, Settings); }

        public static void FromJsonOverwrite(string p_json, object p_target) { JsonConvert.PopulateObject(p_json, p_target, Settings); }

        /// <summary>A ScriptableObject asset filled from its JSON, with blank art for its engine-object fields.</summary>
        internal static ScriptableObject FromJsonAsset(string p_json, Type p_type, string p_name)
        {
            ScriptableObject asset = ScriptableObject.CreateInstance(p_type);
            asset.name = p_name;
            FromJsonOverwrite(p_json, asset);
            EngineLoop.FillPlaceholders(asset);
            return asset;
        }
    }
}

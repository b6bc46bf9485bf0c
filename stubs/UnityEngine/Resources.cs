// Stand-in for the Unity engine's Resources, ScriptableObject and TextAsset. Data assets are files
// under the game's Resources folder (copied beside the program): a TextAsset is the file's text, a
// ScriptableObject is filled from its JSON, a prefab (GameObject) from its data: {"$add": [...]}
// names the root's components, each set up from its class's prefab data. Art and prefabs with no
// file are blank placeholders.
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type p_type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(p_type, true);
            instance.name = p_type.Name;
            return instance;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        private static readonly string[] s_textExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml" };
        private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        /// <summary>The folder the data assets are read from.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string p_path) where T : Object { return (T)Load(p_path, typeof(T)); }

        public static Object Load(string p_path) { return Load(p_path, typeof(Object)); }

        public static Object Load(string p_path, Type p_type)
        {
            string key = p_type.FullName + ":" + p_path;
            if (s_loaded.TryGetValue(key, out Object loaded) && loaded != null) return loaded;
            loaded = LoadAsset(p_path, p_type);
            s_loaded[key] = loaded;
            return loaded;
        }

        private static Object LoadAsset(string p_path, Type p_type)
        {
            string file = FindFile(p_path);
            string assetName = Path.GetFileName(p_path);
            if (p_type == typeof(Object) && file != null && ArtType(file) is Type artType)
                return AssetBundle.BlankAsset(assetName, artType);
            if (p_type == typeof(TextAsset) || (p_type == typeof(Object) && file != null))
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = assetName };
            if (typeof(ScriptableObject).IsAssignableFrom(p_type))
                return file == null ? null : JsonUtility.FromJsonAsset(File.ReadAllText(file), p_type, assetName);
            if (p_type == typeof(GameObject) && file != null)
                return EngineLoop.PrefabFromData(assetName, file);
            return AssetBundle.BlankAsset(assetName, p_type);
        }

        /// <summary>An art asset an untyped load finds by its path: its data file names its type
        /// ({"$type": "SpriteAtlas"}); it loads blank, as art does.</summary>
        private static Type ArtType(string p_file)
        {
            if (!p_file.EndsWith(".json")) return null;
            string type = (string)(Newtonsoft.Json.Linq.JToken.Parse(File.ReadAllText(p_file)) as Newtonsoft.Json.Linq.JObject)?["$type"];
            return type == null ? null : typeof(Object).Assembly.GetTypes().FirstOrDefault(t => t.Name == type && typeof(Object).IsAssignableFrom(t));
        }

        private static string FindFile(string p_path)
        {
            foreach (string extension in s_textExtensions)
            {
                string file = Path.Combine(Root, p_path + extension);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}

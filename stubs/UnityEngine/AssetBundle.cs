// Stand-in for the Unity engine's AssetBundle, AssetBundleRequest and Caching. There is no bundle
// server: a bundle "downloads" at once and holds blank placeholders named as asked.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads by type and name from a cache that makes a blank placeholder for any name it does not
    /// hold, so LoadAsset never gives null here, unlike Unity, which gives null for an asset the
    /// bundle lacks. Caching answers from marker files named by a hash of the url and version.
    /// </summary>
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>();

        public T LoadAsset<T>(string p_name) where T : Object { return (T)LoadAsset(p_name, typeof(T)); }

        public Object LoadAsset(string p_name, Type p_type)
        {
            string key = p_type.FullName + ":" + p_name;
            if (!m_assets.TryGetValue(key, out Object asset) || asset == null)
                m_assets[key] = asset = BlankAsset(p_name, p_type);
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync(string p_name, Type p_type) { return new AssetBundleRequest(LoadAsset(p_name, p_type)); }

        public void Unload(bool p_unloadAllLoadedObjects)
        {
            if (p_unloadAllLoadedObjects)
                foreach (Object asset in m_assets.Values) Object.DestroyImmediate(asset);
            m_assets.Clear();
            m_destroyed = true;
        }

        /// <summary>A blank asset of that type: a prefab (an object outside the scene, holding the
        /// component asked for), or blank art.</summary>
        internal static Object BlankAsset(string p_name, Type p_type)
        {
            if (p_type == typeof(GameObject) || p_type == typeof(Object) || typeof(Component).IsAssignableFrom(p_type))
            {
                var prefab = new GameObject(p_name, true);
                if (p_type == typeof(GameObject) || p_type == typeof(Object)) return prefab;
                return typeof(Transform).IsAssignableFrom(p_type) ? prefab.transform : prefab.AddComponent(p_type);
            }
            return EngineLoop.Placeholder(p_type, p_name, null);
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object p_asset) { asset = p_asset; }
        public Object asset { get; private set; }
    }

    public static class Caching
    {
        private static string File(string p_url, int p_version)
        {
            return Path.Combine(Application.persistentDataPath, "bundles", Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(p_url + "@" + p_version))).Substring(0, 16));
        }

        public static bool IsVersionCached(string p_url, int p_version) { return System.IO.File.Exists(File(p_url, p_version)); }

        internal static void MarkCached(string p_url, int p_version)
        {
            string file = File(p_url, p_version);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            System.IO.File.WriteAllText(file, p_url);
        }
    }
}

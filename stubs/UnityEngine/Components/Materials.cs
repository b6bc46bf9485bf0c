// Stand-in for the Unity engine's Material and Shader: named properties kept in dictionaries.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        internal Shader() { }

        /// <summary>The shader of that name (the same object each time for the same name).</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            // An unknown name still gives a new shader, where Unity returns null.
            if (!s_shaders.TryGetValue(name, out Shader shader) || shader == null)
            {
                shader = new Shader { name = name };
                s_shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        private const string c_mainTex = "_MainTex";
        private const string c_color = "_Color";
        /// <summary>
        /// Properties are kept under any name, with no shader defining them. Unset ones read
        /// through the Get methods as 0, a zero color, null, a zero offset or a unit scale, rather
        /// than the shader's defaults as in Unity.
        /// </summary>
        private Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        private Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
        private Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

        public Shader shader;

        public Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of the source's shader and properties.</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_floats = new Dictionary<string, float>(source.m_floats);
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
            m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
            m_scales = new Dictionary<string, Vector2>(source.m_scales);
        }

        public Texture mainTexture { get { return GetTexture(c_mainTex); } set { SetTexture(c_mainTex, value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset(c_mainTex); } set { SetTextureOffset(c_mainTex, value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale(c_mainTex); } set { SetTextureScale(c_mainTex, value); } }
        public Color color { get { return m_colors.TryGetValue(c_color, out Color c) ? c : Color.white; } set { SetColor(c_color, value); } }

        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) { return m_floats.TryGetValue(name, out float value) ? value : 0f; }

        public void SetColor(string name, Color value) { m_colors[name] = value; }
        public Color GetColor(string name) { return m_colors.TryGetValue(name, out Color value) ? value : default(Color); }

        public void SetTexture(string name, Texture value) { m_textures[name] = value; }
        public Texture GetTexture(string name) { return m_textures.TryGetValue(name, out Texture value) ? value : null; }

        public void SetTextureOffset(string name, Vector2 value) { m_offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return m_offsets.TryGetValue(name, out Vector2 value) ? value : Vector2.zero; }

        public void SetTextureScale(string name, Vector2 value) { m_scales[name] = value; }
        public Vector2 GetTextureScale(string name) { return m_scales.TryGetValue(name, out Vector2 value) ? value : Vector2.one; }
    }
}

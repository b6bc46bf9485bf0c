// Stand-in for the Unity engine's Renderer, SpriteRenderer, MeshRenderer, SpriteMask, MeshFilter and TextMesh.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_sharedMaterial;
        private bool m_ownsMaterial;

        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool receiveShadows = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public ReflectionProbeUsage reflectionProbeUsage = ReflectionProbeUsage.BlendProbes;
        public bool useLightProbes = true;

        public Material sharedMaterial
        {
            get { return m_sharedMaterial; }
            set { m_sharedMaterial = value; m_ownsMaterial = false; }
        }

        /// <summary>This renderer's own material: on first read, a copy of the shared one that replaces it.</summary>
        public Material material
        {
            get
            {
                if (!m_ownsMaterial && m_sharedMaterial != null)
                {
                    m_sharedMaterial = new Material(m_sharedMaterial) { name = m_sharedMaterial.name + " (Instance)" };
                    m_ownsMaterial = true;
                }
                return m_sharedMaterial;
            }
            set { m_sharedMaterial = value; m_ownsMaterial = true; }
        }

        /// <summary>The world-space box around what is drawn (the local bounds through the transform).</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Vector3 min = local.min, max = local.max;
                Vector3 first = transform.TransformPoint(min);
                Vector3 worldMin = first, worldMax = first;
                for (int i = 1; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
                    Vector3 p = transform.TransformPoint(corner);
                    worldMin = new Vector3(Mathf.Min(worldMin.x, p.x), Mathf.Min(worldMin.y, p.y), Mathf.Min(worldMin.z, p.z));
                    worldMax = new Vector3(Mathf.Max(worldMax.x, p.x), Mathf.Max(worldMax.y, p.y), Mathf.Max(worldMax.z, p.z));
                }
                var result = new Bounds();
                result.SetMinMax(worldMin, worldMax);
                return result;
            }
        }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }

        internal override void OnCloned() { m_ownsMaterial = false; }
    }

    public class SpriteRenderer : Renderer
    {
        private Vector2? m_size;

        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;

        /// <summary>The drawn size: the sprite's size in world units unless set.</summary>
        public Vector2 size
        {
            get { return m_size ?? (sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero); }
            set { m_size = value; }
        }

        /// <summary>
        /// Bounds come from the sprite alone and never from size; in Unity, a sliced or tiled
        /// sprite's bounds follow size.
        /// </summary>
        internal override Bounds LocalBounds() { return sprite != null ? sprite.bounds : base.LocalBounds(); }
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : base.LocalBounds();
        }
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;

        internal override Bounds LocalBounds() { return sprite != null ? sprite.bounds : base.LocalBounds(); }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_sharedMesh;
        private bool m_ownsMesh;

        public Mesh sharedMesh
        {
            get { return m_sharedMesh; }
            set { m_sharedMesh = value; m_ownsMesh = false; }
        }

        /// <summary>This filter's own mesh: on first read, a copy of the shared one (or a new empty mesh).</summary>
        public Mesh mesh
        {
            get
            {
                if (!m_ownsMesh || m_sharedMesh == null)
                {
                    m_sharedMesh = m_sharedMesh != null ? m_sharedMesh.Duplicate() : new Mesh();
                    m_ownsMesh = true;
                }
                return m_sharedMesh;
            }
            set { m_sharedMesh = value; m_ownsMesh = true; }
        }

        internal override void OnCloned() { m_ownsMesh = false; }
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }
}

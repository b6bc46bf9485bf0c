// Stand-in for the Unity engine's Mesh: vertex arrays with real normal and bounds recalculation.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0];
        private Vector3[] m_normals = new Vector3[0];
        private Vector2[] m_uv = new Vector2[0];
        private Color[] m_colors = new Color[0];
        private int[] m_triangles = new int[0];

        public Bounds bounds;

        public Mesh() { }

        // Like Unity, the array getters and setters copy.
        public Vector3[] vertices
        {
            get { return Copy(m_vertices); }
            set { m_vertices = Copy(value); RecalculateBounds(); }
        }

        public Vector3[] normals { get { return Copy(m_normals); } set { m_normals = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_uv); } set { m_uv = Copy(value); } }
        public Color[] colors { get { return Copy(m_colors); } set { m_colors = Copy(value); } }
        /// <summary>
        /// Unlike Unity, which rejects triangle indices past the end of the vertex array, this
        /// setter keeps any indices; RecalculateNormals then skips the triangles that use them.
        /// </summary>
        public int[] triangles { get { return Copy(m_triangles); } set { m_triangles = Copy(value); } }
        public int vertexCount { get { return m_vertices.Length; } }

        public void Clear()
        {
            m_vertices = new Vector3[0];
            m_normals = new Vector3[0];
            m_uv = new Vector2[0];
            m_colors = new Color[0];
            m_triangles = new int[0];
            bounds = default(Bounds);
        }

        /// <summary>Each vertex's normal: the normalized sum of its triangles' face normals (area weighted).</summary>
        public void RecalculateNormals()
        {
            var result = new Vector3[m_vertices.Length];
            for (int i = 0; i + 2 < m_triangles.Length; i += 3)
            {
                int a = m_triangles[i], b = m_triangles[i + 1], c = m_triangles[i + 2];
                if (a >= result.Length || b >= result.Length || c >= result.Length) continue;
                Vector3 face = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
                result[a] += face;
                result[b] += face;
                result[c] += face;
            }
            for (int i = 0; i < result.Length; i++) result[i] = result[i].normalized;
            m_normals = result;
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0) { bounds = default(Bounds); return; }
            Vector3 min = m_vertices[0], max = m_vertices[0];
            foreach (Vector3 v in m_vertices)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            var result = new Bounds();
            result.SetMinMax(min, max);
            bounds = result;
        }

        /// <summary>A separate copy (MeshFilter.mesh's own instance).</summary>
        internal Mesh Duplicate()
        {
            return new Mesh
            {
                name = name + " Instance",
                m_vertices = Copy(m_vertices),
                m_normals = Copy(m_normals),
                m_uv = Copy(m_uv),
                m_colors = Copy(m_colors),
                m_triangles = Copy(m_triangles),
                bounds = bounds,
            };
        }

        private static T[] Copy<T>(T[] p_array) { return p_array == null ? new T[0] : (T[])p_array.Clone(); }
    }
}

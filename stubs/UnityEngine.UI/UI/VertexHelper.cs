// Stands in for UnityEngine.UI.VertexHelper (Unity UI): the vertex and index lists a Graphic fills
// and mesh effects rewrite.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> _vertices = new List<UIVertex>();
        private readonly List<int> _indices = new List<int>();

        public VertexHelper()
        {
        }

        /// <summary>
        /// Reads only positions, colors32 and uv into the vertices and leaves the other UIVertex
        /// fields at UIVertex.simpleVert values, where Unity's VertexHelper also takes the mesh's
        /// normals, tangents and extra uv channels.
        /// </summary>
        public VertexHelper(Mesh m)
        {
            Vector3[] positions = m.vertices;
            Color32[] colors = m.colors32;
            Vector2[] uvs = m.uv;
            for (int i = 0; i < positions.Length; i++)
            {
                UIVertex v = UIVertex.simpleVert;
                v.position = positions[i];
                if (colors != null && i < colors.Length)
                    v.color = colors[i];
                if (uvs != null && i < uvs.Length)
                    v.uv0 = uvs[i];
                _vertices.Add(v);
            }
            _indices.AddRange(m.triangles);
        }

        public int currentVertCount
        {
            get { return _vertices.Count; }
        }

        public int currentIndexCount
        {
            get { return _indices.Count; }
        }

        public void Clear()
        {
            _vertices.Clear();
            _indices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = _vertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            _vertices[i] = vertex;
        }

        public void AddVert(UIVertex v)
        {
            _vertices.Add(v);
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            UIVertex v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            _vertices.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            _indices.Add(idx0);
            _indices.Add(idx1);
            _indices.Add(idx2);
        }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int startIndex = _vertices.Count;
            for (int i = 0; i < 4; i++)
                _vertices.Add(verts[i]);
            AddTriangle(startIndex, startIndex + 1, startIndex + 2);
            AddTriangle(startIndex + 2, startIndex + 3, startIndex);
        }

        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            if (verts != null)
                _vertices.AddRange(verts);
            if (indices != null)
                _indices.AddRange(indices);
        }

        /// <summary>
        /// Each three entries of the stream make one triangle of their own.
        /// </summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null)
                return;
            int startIndex = _vertices.Count;
            _vertices.AddRange(verts);
            for (int i = 0; i + 2 < verts.Count; i += 3)
                AddTriangle(startIndex + i, startIndex + i + 1, startIndex + i + 2);
        }

        /// <summary>
        /// Unrolls the indexed triangles into a stream of three vertices per triangle.
        /// </summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            for (int i = 0; i < _indices.Count; i++)
                stream.Add(_vertices[_indices[i]]);
        }

        /// <summary>
        /// Writes only positions, colors32 and uv to the mesh and drops normals, tangents and extra
        /// uv channels; it also has no vertex limit, where Unity's FillMesh throws an
        /// ArgumentException at 65000 vertices or more.
        /// </summary>
        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            int count = _vertices.Count;
            var positions = new Vector3[count];
            var colors = new Color32[count];
            var uvs = new Vector2[count];
            for (int i = 0; i < count; i++)
            {
                positions[i] = _vertices[i].position;
                colors[i] = _vertices[i].color;
                uvs[i] = _vertices[i].uv0;
            }
            mesh.vertices = positions;
            mesh.colors32 = colors;
            mesh.uv = uvs;
            mesh.triangles = _indices.ToArray();
            mesh.RecalculateBounds();
        }

        public void Dispose()
        {
            Clear();
        }
    }
}

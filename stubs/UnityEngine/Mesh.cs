// Stand-in for the game engine's Mesh and MeshFilter: vertex data kept in arrays (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private int[][] m_SubMeshes = { new int[0] };

        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector4[] tangents = new Vector4[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];
        public BoneWeight[] boneWeights = new BoneWeight[0];
        public Matrix4x4[] bindposes = new Matrix4x4[0];
        public Bounds bounds;

        public int subMeshCount
        {
            get { return m_SubMeshes.Length; }
            set { System.Array.Resize(ref m_SubMeshes, value); }
        }

        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] s in m_SubMeshes)
                {
                    all.AddRange(s ?? new int[0]);
                }
                return all.ToArray();
            }
            // Only replaces the submeshes with this one array, while the engine also checks the
            // indices against the vertex count and recalculates bounds on assignment; here bounds
            // stay as they were until RecalculateBounds runs.
            set { m_SubMeshes = new[] { value }; }
        }

        public int[] GetTriangles(int submesh) => m_SubMeshes[submesh] ?? new int[0];
        public int[] GetIndices(int submesh) => GetTriangles(submesh);
        /// <summary>
        /// topology is ignored: the indices are stored as given and GetTriangles returns them
        /// unchanged, while the engine records each submesh's topology.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) => m_SubMeshes[submesh] = indices;

        public void Clear()
        {
            Clear(true);
        }

        /// <summary>
        /// keepVertexLayout is ignored and boneWeights is left as it was, while the engine's Clear
        /// drops all vertex data, bone weights included.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            tangents = new Vector4[0];
            uv = new Vector2[0];
            colors = new Color[0];
            colors32 = new Color32[0];
            m_SubMeshes = new[] { new int[0] };
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[vertices.Length];
            int[] t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 face = Vector3.Cross(vertices[t[i + 1]] - vertices[t[i]], vertices[t[i + 2]] - vertices[t[i]]);
                n[t[i]] += face;
                n[t[i + 1]] += face;
                n[t[i + 2]] += face;
            }
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = n[i].normalized;
            }
            normals = n;
        }

        public void MarkDynamic()
        {
        }

        /// <summary>
        /// Only vertices, uv and triangles are combined in this stub; this mesh's normals,
        /// tangents, colors and bone weights keep their old values, while the engine combines
        /// normals, tangents and colors too.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int[]> subs = new List<int[]>();
            List<int> merged = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null)
                {
                    continue;
                }
                int offset = verts.Count;
                foreach (Vector3 v in ci.mesh.vertices)
                {
                    verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                }
                uvs.AddRange(ci.mesh.uv.Length == ci.mesh.vertices.Length ? ci.mesh.uv : new Vector2[ci.mesh.vertices.Length]);
                int[] tris = System.Array.ConvertAll(ci.mesh.GetTriangles(ci.subMeshIndex), i => i + offset);
                if (mergeSubMeshes)
                {
                    merged.AddRange(tris);
                }
                else
                {
                    subs.Add(tris);
                }
            }
            vertices = verts.ToArray();
            uv = uvs.ToArray();
            m_SubMeshes = mergeSubMeshes ? new[] { merged.ToArray() } : subs.ToArray();
            RecalculateBounds();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    public struct BoneWeight
    {
        public int boneIndex0;
        public int boneIndex1;
        public int boneIndex2;
        public int boneIndex3;
    }

    public enum MeshTopology
    {
        Triangles = 0,
        Quads = 2,
        Lines = 3,
        LineStrip = 4,
        Points = 5
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;

        // As in the engine, reading mesh gives this filter its own copy.
        public Mesh mesh
        {
            // Returns sharedMesh itself, creating an empty one only when it is null, so edits
            // through it reach every filter sharing that mesh; the engine instead gives this
            // filter its own copy on first read.
            get
            {
                if (sharedMesh == null)
                {
                    sharedMesh = new Mesh();
                }
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }
}

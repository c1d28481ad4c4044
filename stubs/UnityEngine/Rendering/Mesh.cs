// Stand-in for Unity's Mesh, MeshFilter, TextMesh and compute objects: geometry and values held, bounds and normals computed; nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }
    public enum ComputeBufferType { Default = 0, Raw = 1, Append = 2, Counter = 4, Constant = 8, Structured = 16, IndirectArguments = 256 }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        readonly Vector2[][] uvs = new Vector2[8][];
        int[][] subMeshes = { new int[0] };

        public Mesh()
        {
            name = "";
        }

        public Bounds bounds { get; set; }
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }

        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] s in subMeshes)
                {
                    all.AddRange(s);
                }
                return all.ToArray();
            }
            set
            {
                subMeshes = new[] { value != null ? (int[])value.Clone() : new int[0] };
            }
        }

        public int subMeshCount
        {
            get => subMeshes.Length;
            set
            {
                int old = subMeshes.Length;
                Array.Resize(ref subMeshes, Math.Max(1, value));
                for (int i = old; i < subMeshes.Length; i++)
                {
                    subMeshes[i] = new int[0];
                }
            }
        }

        internal Mesh Copy()
        {
            Mesh m = new Mesh { name = name + " Instance", verts = verts, norms = norms, subMeshes = (int[][])subMeshes.Clone(), bounds = bounds };
            Array.Copy(uvs, m.uvs, uvs.Length);
            return m;
        }

        public void Clear()
        {
            verts = new Vector3[0];
            norms = new Vector3[0];
            Array.Clear(uvs, 0, uvs.Length);
            subMeshes = new[] { new int[0] };
        }

        public void SetVertices(List<Vector3> inVertices) { verts = inVertices.ToArray(); }
        public void SetNormals(List<Vector3> inNormals) { norms = inNormals.ToArray(); }
        public void SetUVs(int channel, List<Vector2> inUVs) { uvs[channel] = inUVs.ToArray(); }

        public void SetTriangles(int[] inTriangles, int submesh)
        {
            // A submesh index past the count grows subMeshCount here and the indices are not
            // checked against the vertex count; Unity reports an error for either.
            if (submesh >= subMeshes.Length)
            {
                subMeshCount = submesh + 1;
            }
            subMeshes[submesh] = (int[])inTriangles.Clone();
            RecalculateBounds();
        }

        /// <summary>
        /// The topology argument is dropped here, so every submesh reads back as plain indices;
        /// Unity keeps the topology per submesh.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds)
        {
            if (submesh >= subMeshes.Length)
            {
                subMeshCount = submesh + 1;
            }
            subMeshes[submesh] = (int[])indices.Clone();
            if (calculateBounds)
            {
                RecalculateBounds();
            }
        }

        public uint GetIndexCount(int submesh) { return (uint)subMeshes[submesh].Length; }

        public uint GetIndexStart(int submesh)
        {
            uint start = 0;
            for (int i = 0; i < submesh; i++)
            {
                start += (uint)subMeshes[i].Length;
            }
            return start;
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = verts[0], max = verts[0];
            foreach (Vector3 v in verts)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[verts.Length];
            foreach (int[] s in subMeshes)
            {
                for (int i = 0; i + 2 < s.Length; i += 3)
                {
                    Vector3 face = Vector3.Cross(verts[s[i + 1]] - verts[s[i]], verts[s[i + 2]] - verts[s[i]]);
                    n[s[i]] += face;
                    n[s[i + 1]] += face;
                    n[s[i + 2]] += face;
                }
            }
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = n[i].normalized;
            }
            norms = n;
        }
    }

    public class MeshFilter : Component
    {
        Mesh own;

        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get
            {
                if (own == null || own != sharedMesh)
                {
                    own = sharedMesh != null ? sharedMesh.Copy() : new Mesh();
                    sharedMesh = own;
                }
                return own;
            }
            set
            {
                sharedMesh = own = value;
            }
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public sealed class ComputeBuffer : IDisposable
    {
        Array data;

        public ComputeBuffer(int count, int stride) { }

        public ComputeBuffer(int count, int stride, ComputeBufferType type)
        {
        }

        public void SetData(Array data) { this.data = (Array)data.Clone(); }
        public void Release() { data = null; }
        public void Dispose() { Release(); }
    }

    public sealed class ComputeShader : Object
    {
        /// <summary>
        /// Every name gives kernel 0 here and Dispatch runs nothing; in Unity a kernel name that is
        /// not found is an error.
        /// </summary>
        public int FindKernel(string name) { return 0; }
        public void SetBuffer(int kernelIndex, string name, ComputeBuffer buffer) { }
        public void Dispatch(int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ) { }
    }
}

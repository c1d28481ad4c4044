// Stand-in for Unity's renderers: hold their materials and settings, give bounds from the mesh and transform; draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool[] instanced = new bool[0];
        internal readonly Dictionary<int, MaterialPropertyBlock> blocks = new Dictionary<int, MaterialPropertyBlock>();

        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public bool castShadows { get; set; } = true;
        /// <summary>
        /// True here whenever the renderer is enabled and active; in Unity it is true only while
        /// some camera sees the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;

        public Material[] sharedMaterials
        {
            get => (Material[])shared.Clone();
            set
            {
                shared = value != null ? (Material[])value.Clone() : new Material[0];
                instanced = new bool[shared.Length];
            }
        }

        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set
            {
                if (shared.Length == 0)
                {
                    sharedMaterials = new[] { value };
                }
                else
                {
                    shared[0] = value;
                    instanced[0] = false;
                }
            }
        }

        Material Instance(int i)
        {
            if (!instanced[i] && shared[i] != null)
            {
                shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                instanced[i] = true;
            }
            return shared[i];
        }

        public Material material
        {
            get => shared.Length > 0 ? Instance(0) : null;
            set
            {
                sharedMaterial = value;
                instanced[0] = true;
            }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++)
                {
                    Instance(i);
                }
                return (Material[])shared.Clone();
            }
            set
            {
                sharedMaterials = value;
                for (int i = 0; i < instanced.Length; i++)
                {
                    instanced[i] = true;
                }
            }
        }

        internal virtual Bounds LocalBounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
            }
        }

        internal virtual Transform BoundsTransform => transform;

        public Bounds bounds => TransformBounds(BoundsTransform.localToWorldMatrix, LocalBounds);

        internal static Bounds TransformBounds(Matrix4x4 m, Bounds b)
        {
            Vector3 c = m.MultiplyPoint3x4(b.center), e = b.extents;
            Vector3 ext = new Vector3(
                Mathf.Abs(m.m00) * e.x + Mathf.Abs(m.m01) * e.y + Mathf.Abs(m.m02) * e.z,
                Mathf.Abs(m.m10) * e.x + Mathf.Abs(m.m11) * e.y + Mathf.Abs(m.m12) * e.z,
                Mathf.Abs(m.m20) * e.x + Mathf.Abs(m.m21) * e.y + Mathf.Abs(m.m22) * e.z);
            return new Bounds(c, ext * 2f);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            MaterialPropertyBlock copy = new MaterialPropertyBlock();
            copy.CopyFrom(properties);
            blocks[materialIndex] = copy;
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            properties.Clear();
            if (blocks.TryGetValue(materialIndex, out MaterialPropertyBlock b))
            {
                properties.CopyFrom(b);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class BillboardRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        internal override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : base.LocalBounds;
        internal override Transform BoundsTransform => rootBone != null ? rootBone : transform;

        /// <summary>
        /// The weight is thrown away here, unlike Unity, which stores it on the renderer.
        /// </summary>
        public void SetBlendShapeWeight(int index, float value) { }
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, Mathf.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }

    }
}

/*
 * Stores a mesh, bend curve and rotation, defaulting the mesh from the attached MeshFilter.
 */
using UnityEngine;

namespace AwesomeTechnologies.Grass
{
    public class WindBaker : MonoBehaviour
    {
        public Mesh Mesh;
        public AnimationCurve BendCurve = new AnimationCurve();
        public Vector3 Rotation;

        private void Reset()
        {
            var meshFilter = GetComponent<MeshFilter>();
            // Unity calls Reset in the editor; without a MeshFilter, Mesh keeps its current value.
            if (meshFilter) Mesh = meshFilter.sharedMesh;
        }
    }
}

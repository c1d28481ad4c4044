/*
 * Holds a mesh terrain's bounds and triangle count as a Unity asset stored in binary form.
 */
using UnityEngine;

namespace AwesomeTechnologies.MeshTerrains
{
    [System.Serializable]
    [PreferBinarySerialization]
    public class MeshTerrainData : ScriptableObject
    {
        public Bounds Bounds;
        public int TriangleCount;
    }
}

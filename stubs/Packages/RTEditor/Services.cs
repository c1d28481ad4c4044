// Stand-ins for Runtime Transform Gizmos' startup services: service holder, mesh mapping (kept empty), box colliders on meshes.
using UnityEngine;

namespace RTEditor
{
    public static class ServiceAccessor<T> where T : class, new()
    {
        private static readonly T instance = new T();

        public static T Instance
        {
            get { return instance; }
        }
    }

    public class MeshMappingService
    {
        public void CreateMappingsForAllSceneMeshObjects()
        {
        }
    }

    public class ColliderAttachmentService
    {
        public void AttachCollidersToAllSceneObjects(ObjectColliderAttachmentSettings settings)
        {
            foreach (MeshFilter filter in Object.FindObjectsOfType<MeshFilter>())
            {
                if (filter.GetComponent<Collider>() == null) filter.gameObject.AddComponent<BoxCollider>();
            }
        }
    }
}

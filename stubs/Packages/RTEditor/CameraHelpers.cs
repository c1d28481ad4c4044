// Stand-ins for Runtime Transform Gizmos' camera helpers: zoom, rotate, orbit and pan a camera, list what it sees.
using System.Collections.Generic;
using UnityEngine;

namespace RTEditor
{
    public static class Constants
    {
        public const float EPSILON = 1e-5f;
    }

    public static class CameraZoomer
    {
        // Orthographic cameras shrink their size; perspective ones move along their view.
        public static void ZoomCamera(Camera camera, float amount)
        {
            if (camera.orthographic) camera.orthographicSize = Mathf.Max(camera.orthographicSize - amount, Constants.EPSILON);
            else camera.transform.position += camera.transform.forward * amount;
        }
    }

    public static class CameraRotator
    {
        // Pitch about the camera's right axis, then yaw about the world up axis, in degrees.
        public static void RotateCamera(Camera camera, float pitch, float yaw)
        {
            Transform t = camera.transform;
            t.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, t.right) * t.rotation;
        }
    }

    public static class CameraOrbiter
    {
        public static void OrbitCamera(Camera camera, float pitch, float yaw, Vector3 orbitPoint)
        {
            Transform t = camera.transform;
            Quaternion turn = Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, t.right);
            t.position = orbitPoint + turn * (t.position - orbitPoint);
            t.rotation = turn * t.rotation;
        }
    }

    public static class CameraPanHelper
    {
        public static void PanCamera(Camera camera, float right, float up)
        {
            Transform t = camera.transform;
            t.position += t.right * right + t.up * up;
        }
    }

    public static class CameraVisibility
    {
        // Active objects whose renderer box is inside the camera frustum.
        public static List<GameObject> GetVisibleGameObjects(Camera camera)
        {
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
            List<GameObject> result = new List<GameObject>();
            foreach (Renderer renderer in Object.FindObjectsOfType<Renderer>())
            {
                if (renderer.gameObject.activeInHierarchy && GeometryUtility.TestPlanesAABB(planes, renderer.bounds)) result.Add(renderer.gameObject);
            }
            return result;
        }
    }
}

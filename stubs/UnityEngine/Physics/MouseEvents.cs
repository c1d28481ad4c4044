// Stand-in for Unity's mouse events (SendMouseEvents): before each frame's Update the collider under the pointer gets
// OnMouseEnter, OnMouseOver and OnMouseExit, and the left button's OnMouseDown, OnMouseDrag, OnMouseUp and
// OnMouseUpAsButton, picked through the cameras as Unity picks.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class MouseEvents
    {
        static GameObject over, down;

        internal static void Reset() => over = down = null;

        // The cameras that draw to the screen, the lowest depth first (the later ones draw over the earlier).
        internal static List<Camera> Cameras()
        {
            var cameras = new List<Camera>();
            foreach (Camera c in Object.FindObjectsOfType<Camera>())
            {
                if (c.isActiveAndEnabled && c.targetTexture == null) cameras.Add(c);
            }
            cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
            return cameras;
        }

        // As Unity: each camera whose view holds the point casts through it; the last camera that hits names the object,
        // and one that hits nothing but clears the screen hides what the cameras below it hit. Where colliders overlap,
        // the object the host put the pointer on is the one under it.
        internal static GameObject UnderPointer(Vector3 point)
        {
            GameObject found = null, pointed = EngineHost.PointedObject;
            foreach (Camera camera in Cameras())
            {
                if (!camera.pixelRect.Contains(point)) continue;
                Ray ray = camera.ScreenPointToRay(point);
                float dir = ray.direction.z;
                float distance = Mathf.Approximately(0f, dir) ? Mathf.Infinity : Mathf.Abs((camera.farClipPlane - camera.nearClipPlane) / dir);
                RaycastHit[] hits = Physics.RaycastAll(ray, distance, camera.cullingMask & -5);
                if (hits.Length > 0)
                {
                    found = hits[0].collider.gameObject;
                    foreach (RaycastHit hit in hits)
                    {
                        if (pointed != null && hit.collider.transform.IsChildOf(pointed.transform)) return hit.collider.gameObject;
                    }
                }
                else if (camera.clearFlags == CameraClearFlags.Skybox || camera.clearFlags == CameraClearFlags.SolidColor)
                {
                    found = null;
                }
            }
            return found;
        }

        static void Send(GameObject go, string message)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (!mb.m_Destroyed && mb.m_Awoken) Engine.SendLifecycle(mb, message);
            }
        }

        internal static void Send()
        {
            GameObject now = UnderPointer(Input.mousePosition);
            if (now != over)
            {
                Send(over, "OnMouseExit");
                over = now;
                Send(over, "OnMouseEnter");
            }
            Send(over, "OnMouseOver");
            if (Input.GetMouseButtonDown(0))
            {
                down = over;
                Send(down, "OnMouseDown");
            }
            else if (Input.GetMouseButton(0))
            {
                Send(down, "OnMouseDrag");
            }
            if (Input.GetMouseButtonUp(0) && down != null)
            {
                Send(down, "OnMouseUp");
                if (down == over) Send(down, "OnMouseUpAsButton");
                down = null;
            }
        }
    }
}

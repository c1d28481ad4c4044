using UnityEngine;

/// <summary>
/// Destroys UI and world objects the NGUI way (CameraLookup.Destroy: detached at once, destroyed at the end of the frame).
/// </summary>
public static class ObjectDestroyUtil
{
    public static void Destroy(GameObject obj)
    {
        CameraLookup.Destroy(obj);
    }
}

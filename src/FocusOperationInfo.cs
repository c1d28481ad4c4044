using System.CodeDom.Compiler;

using UnityEngine;

/// <summary>
/// Provides static helper functions related to focusing.
/// </summary>
public static class CameraFocusUtility {
    public static FocusInfo GetFocusOperationInfo(UnityEngine.Camera camera, RTEditor.EditorCameraFocusSettings focusSettings) {
        // Focus always targets the combined bounds of the current selection.
        var worldAABB = RTEditor.MonoSingletonBase<RTEditor.EditorObjectSelection>.Instance.GetWorldAABB();
        float maxSize = worldAABB.size.x;
        if (maxSize < worldAABB.size.y) maxSize = worldAABB.size.y;
        if (maxSize < worldAABB.size.z) maxSize = worldAABB.size.z;
        // The camera backs off along its own forward axis, keeping its facing. Example: a 4x2x6
        // box with scale 2 puts the camera 12 units back with an orthographic size of 6.
        return new FocusInfo() { FocusPosition = worldAABB.center - camera.transform.forward * maxSize * focusSettings.FocusDistanceScale, LookAtPoint = worldAABB.center, OrthographicSize = maxSize * 0.5f * focusSettings.FocusDistanceScale };
    }
}

/// <summary>
/// Provides info for focusing a camera to a certain subject.
/// </summary>
public class FocusInfo {
    public UnityEngine.Vector3 FocusPosition {get; set;}
    public UnityEngine.Vector3 LookAtPoint {get; set;}
    public float OrthographicSize {get; set;}
}

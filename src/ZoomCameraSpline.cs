using UnityEngine;

/// <summary>
/// The game camera's zoom path: scroll input moves AssignedCameraTrans between the first node (nearest) and the
/// last node (farthest) of the path.
/// </summary>
public class ZoomCameraSpline : CameraSpline
{
    public float ZoomSpeed = 1f;

    [Range(0f, 1f)]
    public float Zoom = 0.5f;

    /// <summary>Scrolling up (positive input) zooms in.</summary>
    public void AddInput(float input)
    {
        Zoom = Mathf.Clamp01(Zoom - input * ZoomSpeed);
    }

    private void LateUpdate()
    {
        if (AssignedCameraTrans != null)
        {
            _pointPickover = Zoom * PathLength;
            MoveCameraAlongPath(AssignedCameraTrans, 0f, false);
        }
    }
}

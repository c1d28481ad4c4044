using UnityEngine;

/// <summary>
/// Names the surface type (footstep sound) of a static world object that has no ClientObject.
/// </summary>
public class StaticSurface : MonoBehaviour
{
    public string SurfaceType = "";
}

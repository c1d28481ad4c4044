using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A camera path through the spline's child transforms, in order. MoveCameraAlongPath advances a distance along
/// it and puts the camera there, blending the rotations of the two nodes around it.
/// </summary>
public class CameraSpline : MonoBehaviour
{
    public Transform AssignedCameraTrans;

    /// <summary>Distance travelled along the path.</summary>
    protected float _pointPickover;

    private readonly List<Transform> nodes = new List<Transform>();

    private readonly List<float> distances = new List<float>();

    protected float PathLength => distances.Count > 0 ? distances[distances.Count - 1] : 0f;

    protected virtual void Awake()
    {
        UpdatePath();
    }

    /// <summary>Rebuilds the path from the current children.</summary>
    public void UpdatePath()
    {
        nodes.Clear();
        distances.Clear();
        foreach (Transform child in transform)
        {
            distances.Add(nodes.Count == 0 ? 0f : distances[nodes.Count - 1] + Vector3.Distance(nodes[nodes.Count - 1].position, child.position));
            nodes.Add(child);
        }
    }

    /// <summary>Advances by <paramref name="step"/>; past the end the path starts over when <paramref name="wrap"/> is set, else stops at the end.</summary>
    protected void MoveCameraAlongPath(Transform cameraTrans, float step, bool wrap)
    {
        if (nodes.Count == 0)
        {
            return;
        }
        _pointPickover = wrap && PathLength > 0f ? Mathf.Repeat(_pointPickover + step, PathLength) : Mathf.Clamp(_pointPickover + step, 0f, PathLength);
        int i = 0;
        while (i < nodes.Count - 2 && distances[i + 1] < _pointPickover)
        {
            i++;
        }
        Transform from = nodes[i], to = nodes[Mathf.Min(i + 1, nodes.Count - 1)];
        float span = distances[Mathf.Min(i + 1, nodes.Count - 1)] - distances[i];
        float t = span > 0f ? (_pointPickover - distances[i]) / span : 0f;
        cameraTrans.position = Vector3.Lerp(from.position, to.position, t);
        cameraTrans.rotation = Quaternion.Slerp(from.rotation, to.rotation, t);
    }
}

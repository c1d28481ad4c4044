// Stand-in for the RTS camera asset: holds its look-at point and terrain-height source; JumpTo moves the look-at point, which NGAJEHKNGEP marks with a transform. The camera is not steered by input.
using System;
using UnityEngine;

public class RtsCamera : MonoBehaviour
{
    private static RtsCamera instance;
    private Transform lookAtTarget;

    public Vector3 LookAt;
    public Func<float, float, float> GetTerrainHeight;

    public static RtsCamera Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<RtsCamera>();
            }
            return instance;
        }
    }

    // A transform kept at the look-at point.
    public Transform NGAJEHKNGEP
    {
        get
        {
            if (lookAtTarget == null)
            {
                lookAtTarget = new GameObject("RtsCameraLookAt").transform;
            }
            lookAtTarget.position = LookAt;
            return lookAtTarget;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public void JumpTo(Vector3 position, bool smooth)
    {
        if (GetTerrainHeight != null)
        {
            position.y = GetTerrainHeight(position.x, position.z);
        }
        LookAt = position;
        if (lookAtTarget != null)
        {
            lookAtTarget.position = position;
        }
    }

    private void OnDestroy()
    {
        if (lookAtTarget != null)
        {
            Destroy(lookAtTarget.gameObject);
        }
    }
}

// Mouse control of the RTS camera; ScreenEdgeDirection names the screen edge the cursor rests on, null when none.
public class RtsCameraMouse : MonoBehaviour
{
    public bool AllowScreenEdgeMove;
    public string ScreenEdgeDirection;
}

// Stand-in for the RTS camera asset: while enabled it looks down at its look-at point from a fixed distance and tilt,
// taking as the first point the place its transform is moved to as it is enabled; JumpTo moves the look-at point (on the
// terrain height when a source is given), which NGAJEHKNGEP marks with a transform. RtsCameraMouse pans at the screen
// edges.
using System;
using UnityEngine;

public class RtsCamera : MonoBehaviour
{
    private const float Distance = 20f;
    private static readonly Quaternion View = Quaternion.Euler(45f, 0f, 0f);

    private static RtsCamera instance;
    private Transform lookAtTarget;
    private bool adopt;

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

    // The camera on this object sees only while the RTS camera runs.
    public void SetEnabled(bool value)
    {
        enabled = value;
        Camera view = GetComponent<Camera>();
        if (view != null)
        {
            view.enabled = value;
        }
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

    private void OnEnable()
    {
        adopt = true;
    }

    private void LateUpdate()
    {
        if (adopt)
        {
            adopt = false;
            JumpTo(transform.position, false);
        }
        transform.rotation = View;
        transform.position = LookAt - View * Vector3.forward * Distance;
    }

    private void OnDestroy()
    {
        if (lookAtTarget != null)
        {
            Destroy(lookAtTarget.gameObject);
        }
    }
}

// Mouse control of the RTS camera: while screen-edge moves are allowed and the camera runs, a cursor within a few
// pixels of an edge pans the look-at point that way; ScreenEdgeDirection names that edge (Up, Down, Left, Right), null
// when none.
public class RtsCameraMouse : MonoBehaviour
{
    private const float Edge = 4f;
    private const float Speed = 20f;

    public bool AllowScreenEdgeMove;
    public string ScreenEdgeDirection;

    private void Update()
    {
        RtsCamera rts = GetComponent<RtsCamera>();
        Vector3 mouse = Input.mousePosition;
        ScreenEdgeDirection = null;
        if (!AllowScreenEdgeMove || rts == null || !rts.enabled)
        {
            return;
        }
        Vector3 pan = Vector3.zero;
        if (mouse.x <= Edge)
        {
            ScreenEdgeDirection = "Left";
            pan = Vector3.left;
        }
        else if (mouse.x >= Screen.width - 1 - Edge)
        {
            ScreenEdgeDirection = "Right";
            pan = Vector3.right;
        }
        else if (mouse.y <= Edge)
        {
            ScreenEdgeDirection = "Down";
            pan = Vector3.back;
        }
        else if (mouse.y >= Screen.height - 1 - Edge)
        {
            ScreenEdgeDirection = "Up";
            pan = Vector3.forward;
        }
        if (ScreenEdgeDirection != null)
        {
            rts.JumpTo(rts.LookAt + pan * Speed * Time.deltaTime, false);
        }
    }
}

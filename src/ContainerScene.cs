/*
 * Renders a container's interior through its own camera into a render texture and turns mouse
 * positions, given in that texture's pixels with y measured downward, into rays for hover picking
 * and drop placement. Initialize must run before anything else, since it creates the texture and
 * finds the camera and colliders by child path. OnOpen turns the camera on and notifies child
 * inventory objects, and OnClose turns it off, which makes GetMouseOverObject return null. Drop
 * placement raycasts onto a drop plane, clamps the object into the drop volume, tests the fit,
 * then puts the object back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContainerScene : MonoBehaviour
{
    /// <summary>
    /// Pixel size of the render texture, which is also the coordinate space of every mouse position
    /// passed to this class.
    /// </summary>
    public Vector2 ContainerTextureSize = new Vector2(200, 200);
    public Vector2 CloseButtonOffset = new Vector2(0, 0);
    public bool ApplyInventoryRotation;

    private Camera MainCamera;

    public RenderTexture RenderTarget { get { return RenderTexture; } }
    
    private RenderTexture RenderTexture;
    private BoxCollider DropVolumeExtents;
    private BoxCollider DropPlaneExtents;
    private MeshCollider ContainerMeshCollider;

    private MouseOverTracker mouseOverTracker = new MouseOverTracker();

    public void Initialize()
    {
        // Depth buffer of 24 bits; the texture's width and height are truncated from the size
        // fields.
        RenderTexture = new RenderTexture((int)ContainerTextureSize.x, (int)ContainerTextureSize.y, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);

        MainCamera = transform.Find("CameraTarget/ContainerCamera").GetComponent<Camera>();
        MainCamera.targetTexture = RenderTexture;

        mouseOverTracker.PickCamera = MainCamera;

        ContainerMeshCollider = transform.GetComponentInChildren<MeshCollider>();
        DropVolumeExtents = transform.Find("DropVolume").GetComponent<BoxCollider>();
        DropPlaneExtents = transform.Find("DropPlane").GetComponent<BoxCollider>();
    }

    public void OnOpen()
    {
        MainCamera.gameObject.SetActive(true);
        // Only direct children are visited, so inventory objects nested deeper are not notified.
        foreach (Transform i in transform)
        {
            InventoryObject inventoryObject = i.GetComponent<InventoryObject>();
            if (inventoryObject != null)
            {
                inventoryObject.OnEnterInventory(this);
            }
        }
    }

    public void OnClose()
    {
        MainCamera.gameObject.SetActive(false);
    }

    public void Start()
    {        
    }

    public void OnEnterContainer(DynamicObject target)
    {
        // The clamp is deferred through a coroutine so it runs after the next fixed update rather
        // than immediately.
        StartCoroutine(MoveToDropVolumeDelay(target));
    }

    private IEnumerator MoveToDropVolumeDelay(DynamicObject target)
    {        
        yield return new WaitForFixedUpdate();

        MoveToDropVolume(target);
    }

    public void MoveToDropVolume(DynamicObject target)
    {
        // Each axis is clamped on its own, keeping the offset between the pivot and the bounds
        // centre. Example: volume min.x 0, bounds min.x -1, extents.x 0.5, pivot 0.2 right of
        // centre gives position.x = 0 + 0.5 + 0.2 = 0.7, so bounds min.x lands on 0. An object
        // wider than the volume is pushed only against the min side and still fails DoesFit.
        if (!DoesFit(target))
        {
            Vector3 position = target.transform.position;
            Vector3 centerOffset = position - target.ObjectBounds.bounds.center;

            if (target.ObjectBounds.bounds.min.x < DropVolumeExtents.bounds.min.x)
            {
                position.x = DropVolumeExtents.bounds.min.x + target.ObjectBounds.bounds.extents.x + centerOffset.x;
            }
            else if (target.ObjectBounds.bounds.max.x > DropVolumeExtents.bounds.max.x)
            {
                position.x = DropVolumeExtents.bounds.max.x - target.ObjectBounds.bounds.extents.x + centerOffset.x;
            }

            if (target.ObjectBounds.bounds.min.y < DropVolumeExtents.bounds.min.y)
            {
                position.y = DropVolumeExtents.bounds.min.y + target.ObjectBounds.bounds.extents.y + centerOffset.y;
            }
            else if (target.ObjectBounds.bounds.max.y > DropVolumeExtents.bounds.max.y)
            {
                position.y = DropVolumeExtents.bounds.max.y - target.ObjectBounds.bounds.extents.y + centerOffset.y;
            }

            if (target.ObjectBounds.bounds.min.z < DropVolumeExtents.bounds.min.z)
            {
                position.z = DropVolumeExtents.bounds.min.z + target.ObjectBounds.bounds.extents.z + centerOffset.z;
            }
            else if (target.ObjectBounds.bounds.max.z > DropVolumeExtents.bounds.max.z)
            {
                position.z = DropVolumeExtents.bounds.max.z - target.ObjectBounds.bounds.extents.z + centerOffset.z;
            }

            target.transform.position = position;
        }
    }

    public ClientObject GetMouseOverObject(Vector3 mousePosition)
    {
        if (MainCamera.gameObject.activeInHierarchy)
        {
            // Subtracting y from the texture height converts the downward mouse y to the camera's
            // upward screen y; screen pixels match texture pixels because the camera targets the
            // texture.
            mouseOverTracker.UpdateMouseOverObject(new Vector3(mousePosition.x, ContainerTextureSize.y - mousePosition.y));
            return mouseOverTracker.CurrentMouseOver;
        }

        return null;
    }

    public bool IsMouseOverContainer(Vector3 mousePosition)
    {
        RaycastHit hit;
        // Rays are cast at most 20 units.
        if (ContainerMeshCollider.Raycast(GetViewportRay(mousePosition), out hit, 20))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only if the clamped position fits. dropPosition holds the clamped point even
    /// when false, and stays zero when the plane is missed.
    /// </summary>
    public bool GetDropPosition(Vector3 mousePosition, DynamicObject dynamicObject, out Vector3 dropPosition)
    {
        bool fits = false;

        dropPosition = Vector3.zero;
        RaycastHit hit;
        if (DropPlaneExtents.Raycast(GetViewportRay(mousePosition), out hit, 20))
        {
            //Move object to position so we can determine if it fits inside
            Vector3 original = dynamicObject.transform.position;
            dynamicObject.transform.position = hit.point;
            //Move the object around until it's inside of the drop volume
            MoveToDropVolume(dynamicObject);
            // Read before the original position is restored, which undoes the move.
            dropPosition = dynamicObject.transform.position;
            //Fits in container:
            if (DoesFit(dynamicObject))
            {
                fits = true;
                if (DebugDropArea)
                    Debug.Log("DEBUGDROPPOS: " + (dropPosition - transform.position));
            }

            //Restore original position
            dynamicObject.transform.position = original;
        }
        return fits;
    }

    public bool DebugDropArea;

    private Ray GetViewportRay(Vector3 mousePosition)
    {
        float viewportX = mousePosition.x / ContainerTextureSize.x;
        // Flips y for viewport space: y 50 on a 200-pixel texture gives 0.75.
        float viewportY = 1f - (mousePosition.y / ContainerTextureSize.y);

        return MainCamera.ViewportPointToRay(new Vector3(viewportX, viewportY, 0));
    }

    public Vector3 ConvertDropPosToLocal(Vector3 dropPosition)
    {
        // Only the position is subtracted; the container's rotation and scale are ignored.
        return dropPosition - transform.position;
    }

    public bool DoesFit(DynamicObject dynamicObject)
    {
        if (dynamicObject.ObjectBounds != null)
        {
            // Both corners of an axis-aligned box lying inside the volume means the whole box
            // does; objects without bounds always count as fitting.
            if (DropVolumeExtents.bounds.Contains(dynamicObject.ObjectBounds.bounds.min))
            {
                return DropVolumeExtents.bounds.Contains(dynamicObject.ObjectBounds.bounds.max);
            }

            return false;
        }

        return true;
    }

    public Vector3 WorldToScreenPoint(Vector3 worldPosition)
    {
        Vector3 screenPoint = MainCamera.WorldToScreenPoint(worldPosition);
        // Flips y back into the texture's top-down pixel space, keeping depth in z.
        return new Vector3(screenPoint.x, ContainerTextureSize.y - screenPoint.y, screenPoint.z);
    }
}

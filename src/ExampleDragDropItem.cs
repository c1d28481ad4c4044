using UnityEngine;

/// <summary>
/// Add this to the object you want to drag and drop.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag and Drop Item (Example)")]
public class ExampleDragDropItem : UIDragDropItem
{
	/// <summary>
	/// Prefab object that should be created when this item is dropped onto a surface.
	/// </summary>

	public GameObject prefab;

    protected override void OnDragDropRelease(GameObject surfaceObject)
    {
    if (surfaceObject != null)
    {
    ExampleDragDropSurface surface = surfaceObject.GetComponent<ExampleDragDropSurface>();
    if (surface != null)
    {
    // Placement only happens on objects carrying ExampleDragDropSurface; any other drop target
    // falls through to the base behaviour.
    GameObject child = CameraLookup.AddChild(surface.gameObject, prefab);
    child.transform.localScale = surface.transform.localScale;
    Transform trans = child.transform;
    trans.position = UICamera.lastWorldPosition;
    // Turns the object to face along the hit surface normal, then tilts it 90 degrees about X so
    // its up axis, rather than its forward axis, points away from the surface.
    if (surface.rotatePlacedObject) trans.rotation = Quaternion.LookRotation(UICamera.lastHit.normal) * Quaternion.Euler(90f, 0f, 0f);
    // The dragged item is removed after a successful placement, and the early return skips the
    // base release handling.
    CameraLookup.Destroy(gameObject);
    return;
    }
    }
    base.OnDragDropRelease(surfaceObject);
    }
}

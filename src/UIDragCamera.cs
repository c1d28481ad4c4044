using UnityEngine;

/// <summary>
/// Attaching this script to a collider lets you control the camera by dragging the collider.
/// IMPORTANT: This script must be attached to the same object as the collider.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Drag Camera")]
[ExecuteInEditMode]
public class UIDragCamera : MonoBehaviour
{
	/// <summary>
	/// Left unset, this is filled in from the nearest parent in Awake; if none is found it stays
	/// null and all input is ignored.
	/// </summary>
	public UIDraggableCamera draggableCamera;

	void Awake ()
	{
		if (draggableCamera == null) draggableCamera = CameraLookup.FindInParents<UIDraggableCamera>(gameObject);
	}

	void OnDrag(Vector2 delta)
	{
		// Input is forwarded only while this component, its object and the target camera are all
		// active.
		if (this.enabled && CameraLookup.GetActive(this.gameObject) && draggableCamera != null && draggableCamera.enabled)
		{
			draggableCamera.Drag(delta);
		}
	}

	void OnPress(bool pressed)
	{
		if (this.enabled && CameraLookup.GetActive(this.gameObject) && draggableCamera != null && draggableCamera.enabled)
			draggableCamera.Press(pressed);
	}

	void OnScroll(float delta)
	{
		if (this.enabled && CameraLookup.GetActive(this.gameObject) && draggableCamera != null && draggableCamera.enabled)
			draggableCamera.Scroll(delta);
	}
}

/*
 * Keeps one screen-space label panel per visible dynamic object as children of this transform.
 * Each frame Update compares the filter flags and the hovered container with their last values. On
 * a change it destroys all children and rebuilds them from the client object list; otherwise it
 * moves the existing panels to follow their objects. PlacePanel converts a screen point to local
 * UI coordinates, then pushes the panel upward past overlapping siblings. The static Instance is
 * assigned in Start, so it is null until then.
 */
using UnityEngine;

public class ObjectHandleManager : MonoBehaviour
{
	public GameObject MobileHandlePrefab;
	public GameObject GameObjectHandlePrefab;

	// UI variables
	private ObjectHandleFilter editFlags; // determines what object handles show
	/// <summary>
	/// Filter value from the previous Update; any mismatch with editFlags triggers a hide and
	/// rebuild.
	/// </summary>
	private ObjectHandleFilter lastEditFlags;
	private ContainerPanel lastContainer; // used for rendering labels relative to what the player is looking at

	/// <summary>
	/// Seconds in a row with neither a container panel nor any UI object under the pointer; reset
	/// to zero as soon as either is hovered.
	/// </summary>
	private float containerSwitchTimer;
	/// <summary>
	/// Leaving a container for empty space only counts as a switch once the pointer has been off
	/// all UI this long.
	/// </summary>
	private static float containerSwitchDelay = .5f;

	private static ObjectHandleManager _Instance = null; // static singleton

	public static ObjectHandleManager Instance
	{
		get { return _Instance; }
	}

	/// <summary>
	/// Values combine bitwise, so GameObjects | Mobiles (3) shows both kinds.
	/// </summary>
	[System.FlagsAttribute]
	public enum ObjectHandleFilter
	{
		None       = 0,
		GameObjects = 1,
		Mobiles = 2
	}

	/// <summary>
	/// Determines which kinds of objects show handles
	/// </summary>
	public ObjectHandleManager.ObjectHandleFilter Filter
	{
		get { return editFlags; }
		set { editFlags = value; }
	}

	// Update is called once per frame
	public void Update ()
	{
		if (InputController.Instance == null)
			return;

		// don't show handles when camera focus is changing
		bool ReCreateHandles = false;
		ContainerPanel containerCheck = InputController.Instance.HoveredPanel as ContainerPanel;

		if (containerCheck == null && !UICamera.hoveredObject)
			containerSwitchTimer += Time.deltaTime;
		else
			containerSwitchTimer = 0;

//		fixes the occurence of the handled object stuck in place after the switch
		if (lastContainer != containerCheck) {
			// A switch is accepted when coming from no container, when moving onto any container,
			// or when leaving to nothing after the delay; moving onto other UI keeps the old
			// container.
			if (lastContainer == null || (containerCheck == null && !UICamera.hoveredObject && containerSwitchTimer > containerSwitchDelay) || containerCheck != null) {
				ReCreateHandles = true;
				lastContainer = containerCheck;
			}
		}

		// This branch returns early, so panels are not repositioned on the frame they are rebuilt.
		if (editFlags != lastEditFlags || ReCreateHandles) {
			if (lastEditFlags != ObjectHandleFilter.None) {
				HideHandles ();
			}
			if (editFlags != ObjectHandleFilter.None || ReCreateHandles) {
				RecreateHandles ();
			}
			lastEditFlags = editFlags;
			return;
		}

		if (editFlags != ObjectHandleFilter.None) {
			RepositionHandles ();
		}

	}

	/// <summary>
	/// Strict comparisons, so rects that only share an edge do not count as overlapping.
	/// </summary>
	private bool Intersects (Rect r1, Rect r2)
	{
		return r1.xMin < r2.xMax && r1.xMax > r2.xMin && r1.yMax > r2.yMin && r1.yMin < r2.yMax;
	}

	private void HideHandles ()
	{
		// Unity defers Destroy to the end of the frame, so these children still exist for the rest
		// of this frame.
		foreach (Transform handle in transform)
			Destroy (handle.gameObject);
	}

	private void RecreateHandles ()
	{
		HideHandles ();

		// Handles are only built when no container is hovered; otherwise the children are just
		// cleared.
		if (editFlags != ObjectHandleFilter.None && (lastContainer == null)) {

			MobileInstance player = GameObjectSingleton<ApplicationController>.Instance.Player;
			DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject ();

			foreach (DynamicObject o in ClientObjectManager.Instance.AllDynamicObjects) {
				GameObject prefab = null;
				Vector3 screenPosition = Vector3.zero;

				// see if this object is a mobile
				MobileInstance m = o as MobileInstance;
				// Dead mobiles fall through to the game-object branch and are filtered like other
				// objects.
				if (m && !m.IsDead) {
					if (m == player || (editFlags & ObjectHandleFilter.Mobiles) != ObjectHandleFilter.Mobiles)
						continue;

					screenPosition = Camera.main.WorldToScreenPoint (m.OverheadAnchor.position);
					prefab = MobileHandlePrefab;
				}
				else {
					// if not, make sure it's a proper game object
					if (((editFlags & ObjectHandleFilter.GameObjects) != ObjectHandleFilter.GameObjects) ||
					    (o.DisplayName == null) || (o.DisplayName == "") ||
					    o.ClientObjectProxy.HideObjectHandle ||
					    (o == carriedObject) ||
					    ((lastContainer == null) && (o.ContainerId != 0)) ||
					    ((lastContainer != null) && (o.ContainerId != lastContainer.ContainerId)) ||
					    (!ClientObjectManager.Instance.NoDrawsEnabled && o.GetComponent<NoDraw>() != null))
						continue;

					// add the label
					if (lastContainer != null) {
						screenPosition = lastContainer.WorldToScreenPoint (o.transform.position);
					} else {
						screenPosition = Camera.main.WorldToScreenPoint (o.transform.position);
					}

					// Object labels sit 20 pixels above the projected point; live mobiles use
					// their overhead anchor instead.
					screenPosition = new Vector3 (screenPosition.x, screenPosition.y + 20, 0);

					prefab = GameObjectHandlePrefab;
				}

				// add the handle
				ObjectHandlePanel w = CameraLookup.AddChild (gameObject, prefab).GetComponent<ObjectHandlePanel>();
				w.Initialize (o);

				// screen position
				PlacePanel (w, screenPosition);
			}
		}
	}

	// Place panel
	private void PlacePanel (ObjectHandlePanel panel, Vector3 screenPosition)
	{
		// The value is kept at least .001, so it can never be zero or negative.
		float resolution = Mathf.Max (.001f, GameObjectSingleton<ApplicationController>.Instance.GameUI.ELJOJNKBAGO);
		float x = Mathf.Floor (screenPosition.x * resolution);
		// Screen y counts up from the bottom; this gives a non-positive offset from the top edge.
		// Example: height 1080, point y 1000, scale 1 gives -80.
		float y = Mathf.Floor (-(Screen.height - screenPosition.y) * resolution);
		
		panel.transform.localPosition = new Vector3 (x, y, 0);
		
		// now we walk back and up until we've found a spot
		bool causedOffset = true;
		// At most 20 passes; each moves the panel above the first sibling it overlaps and rescans,
		// stopping when a pass finds no overlap.
		for (float i = 20; causedOffset && i > 0; i--) {
			causedOffset = false;
			
			foreach (Transform handle in transform) {
				if (handle == panel.transform)
					continue;
				
				ObjectHandlePanel p = handle.GetComponent<ObjectHandlePanel> ();
				
				if (Intersects (p.HitRect, panel.HitRect))
				{
					// New y is the sibling's y plus half of each height plus 1: sibling at -80
					// with height 30 and panel height 20 gives -54.
					panel.transform.localPosition = new Vector3 (panel.transform.localPosition.x, p.transform.localPosition.y + panel.HitRect.height / 2 + p.HitRect.height / 2 + 1, 0);
					causedOffset = true;
					break;
				}
			}
		}
	}

	private void RepositionHandles ()
	{
		// reset each handle's position
		foreach (Transform handle in transform)
			handle.localPosition = Vector3.zero;

		// now lets do the world -> screen conversion
		foreach (Transform handle in transform)
		{
			ObjectHandlePanel panel = handle.GetComponent <ObjectHandlePanel>();
			DynamicObject parentObj = panel.ParentObj;
			
			// sometimes the object may be destroyed already, so we check for that
			if (parentObj == null) {
				// The deferred Destroy leaves this panel as a child for the rest of the frame.
				Destroy (panel.gameObject);
			}
			else {
				Vector3 screenPosition = Vector3.zero;
				MobileInstance m = parentObj.GetComponent <MobileInstance>();
				if (m) {
					screenPosition = Camera.main.WorldToScreenPoint (m.OverheadAnchor.position);
				}
				else {
					if (lastContainer != null)	{
						screenPosition = lastContainer.WorldToScreenPoint (parentObj.transform.position);
					} else {
						screenPosition = Camera.main.WorldToScreenPoint (parentObj.transform.position);
					}
					
					screenPosition = new Vector3 (screenPosition.x, screenPosition.y + 20, 0);
				}
				
				PlacePanel (panel, screenPosition);
			}   
		}
	}

	public bool IsMouseOverHandle ()
	{
		foreach (Transform transform in base.transform) {
			ObjectHandlePanel component = transform.GetComponent<ObjectHandlePanel> ();
			// Children without an ObjectHandlePanel are skipped.
			if (component != null && component.IsHovered) {
				return true;
			}
		}
		return false;
	}

	public void Start ()
	{
		// Set the singleton
		ObjectHandleManager._Instance = this;
	}
}

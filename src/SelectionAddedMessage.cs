/// <summary>
/// Carries a copy of the objects just added to the selection, tagged with the objects-added mask,
/// and sends it through the singleton GizmoListener to interested listeners.
/// </summary>
public class SelectionAddedMessage : SnapModeSource
{
	private System.Collections.Generic.List<UnityEngine.GameObject> _AddedObjects;

	public SelectionAddedMessage(System.Collections.Generic.List<UnityEngine.GameObject> addedObjects)
		: base(GizmoEvents.ObjectsAddedToSelectionMask)
	{
		// Copying the list keeps the message's contents fixed even if the caller later changes its
		// own list.
		_AddedObjects = new System.Collections.Generic.List<UnityEngine.GameObject>(addedObjects);
	}

	public static void SendToInterestedListeners(System.Collections.Generic.List<UnityEngine.GameObject> addedObjects)
	{
		SelectionAddedMessage e = new SelectionAddedMessage(addedObjects);
		Singleton<GizmoListener>.Instance.SendMessageToInterestedListeners(e);
	}

	public System.Collections.Generic.List<UnityEngine.GameObject> AddedObjects
	{
		get { return _AddedObjects; }
	}
}

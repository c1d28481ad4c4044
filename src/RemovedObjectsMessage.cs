/*
 * Packs a list of GameObjects into a message tagged with the objects-removed-from-selection mask
 * and passes it to the GizmoListener singleton for delivery to interested listeners.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemovedObjectsMessage : SnapModeSource
{
	public List<GameObject> RemovedObjects
	{
		get
		{
			return this.removedObjects;
		}
	}

	public RemovedObjectsMessage(List<GameObject> objects) : base(GizmoEvents.ObjectsRemovedFromSelectionMask)
	{
		// Copies the caller's list, so later changes to that list do not alter the message.
		this.removedObjects = new List<GameObject>(objects);
	}

	public static void SendToInterestedListeners(List<GameObject> objects)
	{
		RemovedObjectsMessage message = new RemovedObjectsMessage(objects);
		Singleton<GizmoListener>.Instance.SendMessageToInterestedListeners(message);
	}

	private List<GameObject> removedObjects;
}

using System.Collections.Generic;
using UnityEngine;
using RTEditor;

/// <summary>
/// Concrete command that records a gizmo transform operation so that it can be
/// undone and redone through the editor undo/redo system
/// </summary>
public class GizmoUndoCommand : CommandBase, IUndoable, IRedoable, ICommand
{
	/// <summary>
	/// Snapshots of the affected objects that are applied when the command is undone
	/// </summary>
	private List<TransformSnapshot> _affectedObjects = null;
	/// <summary>
	/// Snapshots of the affected objects that are applied when the command is redone
	/// </summary>
	private List<TransformSnapshot> _affectedObjectsForPrefab = null;
	/// <summary>
	/// The gizmo that performed the transform operation
	/// </summary>
	private RTEditor.Gizmo _associatedGizmo = null;

	public void Undo()
	{
		// Throws if the constructor got a null list, since the copy constructor rejects null.
		foreach (TransformSnapshot affectedObject in _affectedObjects)
			affectedObject.ApplySnapshot();

		//Need to notify the gizmo object as well
		GizmoUndoneArgs.SendToInterestedListeners(_associatedGizmo);
	}

	/// <summary>
	/// This is a constructor for the command
	/// </summary>
	/// <param name="affectedObjects">Snapshots applied on undo</param>
	/// <param name="affectedObjectsForPrefab">Snapshots applied on redo</param>
	/// <param name="associatedGizmo">The gizmo that performed the operation</param>
	public GizmoUndoCommand(List<TransformSnapshot> affectedObjects, List<TransformSnapshot> affectedObjectsForPrefab, RTEditor.Gizmo associatedGizmo)
	{
		// The lists are copied, so later adding or removing items in the caller's lists does not
		// change what undo applies; the snapshots themselves are shared.
		_affectedObjects = new List<TransformSnapshot>(affectedObjects);
		_affectedObjectsForPrefab = new List<TransformSnapshot>(affectedObjectsForPrefab);
		_associatedGizmo = associatedGizmo;
	}

	/// <summary>
	/// Redo reapplies the post-operation snapshots and sends a separate redone notification, so
	/// listeners can tell undo from redo.
	/// </summary>
	public void Redo()
	{
		foreach (TransformSnapshot affectedObject in _affectedObjectsForPrefab)
			affectedObject.ApplySnapshot();
		
		GizmoRedoneArgs.SendToInterestedListeners(_associatedGizmo);
	}

	/// <summary>
	/// Notifies the interested listeners about the transform operation and
	/// registers the command with the undo/redo system
	/// </summary>
	public void Execute()
	{
		// Listeners are notified before registration; the command does not apply any snapshots
		// here, since the gizmo has already moved the objects.
		GizmoTransformedMessage.SendToInterestedListeners(_associatedGizmo);

		RTEditor.MonoSingletonBase<RTEditor.EditorUndoRedoSystem>.Instance.RegisterAction(this);
	}
}

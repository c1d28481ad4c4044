using System.Collections.Generic;
using UnityEngine;

using RTEditor;

/// <summary>
/// Describes an action that removes the supplied objects from the object selection mask.
/// </summary>
public class RemoveFromSelectionCommand : CommandBase, IUndoable, IRedoable, ICommand
{
    #region Fields
    /// <summary>
    /// Objects that are removed from the selection mask.
    /// </summary>
    List<GameObject> m_objectsToRemove;

    /// <summary>
    /// Snapshot of the object selection mask before the action was executed.
    /// </summary>
    SelectionMaskSnapshot m_beforeActionSnapshot;

    /// <summary>
    /// Snapshot of the object selection mask after the action was executed.
    /// </summary>
    SelectionMaskSnapshot m_afterActionSnapshot;
    #endregion


    #region Constructors
    public RemoveFromSelectionCommand(List<GameObject> objectArray)
    {
        // Copies the list so later changes to the caller's list don't alter what this command
        // removes, undoes or redoes.
        m_objectsToRemove = new List<GameObject>(objectArray);
    }
    #endregion

    #region Methods
    public void Execute()
    {
        // An empty list does nothing: no snapshots are taken, no message is sent and nothing is
        // registered for undo.
        if (m_objectsToRemove.Count != 0)
        {
            // The before snapshot must be taken ahead of the removal, and the after snapshot right
            // after it, so Undo and Redo restore the exact masks.
            m_beforeActionSnapshot = new SelectionMaskSnapshot();
            m_beforeActionSnapshot.TakeSnapshot();

            EditorObjectSelection.Instance.RemoveGameObjectCollectionFromSelectionMask(m_objectsToRemove);

            m_afterActionSnapshot = new SelectionMaskSnapshot();
            m_afterActionSnapshot.TakeSnapshot();

            RemovedObjectsMessage.SendToInterestedListeners(m_objectsToRemove);
            EditorUndoRedoSystem.Instance.RegisterAction(this);
        }
    }

    public void Undo()
    {
        // The snapshot is null if Execute never ran or had nothing to remove, so Undo does
        // nothing.
        if (m_beforeActionSnapshot != null)
        {
            EditorObjectSelection.Instance.ApplyMaskSnapshot(m_beforeActionSnapshot);
        }
    }

    public void Redo()
    {
        if (m_afterActionSnapshot != null)
        {
            EditorObjectSelection.Instance.ApplyMaskSnapshot(m_afterActionSnapshot);
        }
    }
    #endregion
}

using UnityEngine;

/// <summary>
/// Pairs two selection snapshots so that undo and redo each restore a whole selection state rather
/// than replaying individual select or deselect steps.
/// </summary>
public class SelectionCommand : CommandBase, IUndoable, IRedoable, ICommand
{
    private SelectionSnapshot m_ObjectSelectionSnapshotBefore;
    private SelectionSnapshot m_ObjectSelectionSnapshotAfter;

    /// <summary>
    /// Creates a new instance of the class.
    /// </summary>
    /// <param name="objectSelectionSnapshotBefore">The object selection state before the command.</param>
    /// <param name="objectSelectionSnapshotAfter">The object selection state after the command.</param>
    public SelectionCommand(SelectionSnapshot objectSelectionSnapshotBefore, SelectionSnapshot objectSelectionSnapshotAfter)
    {
        m_ObjectSelectionSnapshotBefore = objectSelectionSnapshotBefore;
        m_ObjectSelectionSnapshotAfter = objectSelectionSnapshotAfter;
    }

    /// <summary>
    /// Notifies listeners and registers the command with the undo/redo system.
    /// </summary>
    public void Execute()
    {
        ObjectSelectionMessage.SendToInterestedListeners();
        // Registering after the notification means the command enters history only once listeners
        // have seen the change; this instance is kept by the undo system, so the snapshots must
        // not be changed afterwards.
        RTEditor.MonoSingletonBase<global::RTEditor.EditorUndoRedoSystem>.Instance.RegisterAction(this);
    }

    /// <summary>
    /// Executes when the action is undone.
    /// </summary>
    public void Undo()
    {
        // Undo reapplies the earlier snapshot wholesale and sends no message here.
        RTEditor.MonoSingletonBase<global::RTEditor.EditorObjectSelection>.Instance.ApplySnapshot(m_ObjectSelectionSnapshotBefore);
    }

    /// <summary>
    /// Executes when the action is redone after it has been undone.
    /// </summary>
    public void Redo()
    {
        RTEditor.MonoSingletonBase<global::RTEditor.EditorObjectSelection>.Instance.ApplySnapshot(m_ObjectSelectionSnapshotAfter);
    }
}

/// <summary>
/// Makes a change of the gizmo system's active pivot mode undoable. Execute sets the new mode,
/// tells listeners the old and new values, and registers itself for undo. Undo and Redo set the
/// stored mode again and notify listeners, but do not register.
/// </summary>
public class ValueChangeCommand : CommandBase, IUndoable, IRedoable, ICommand
{
    private PivotMode oldPivotMode;

    private PivotMode newPivotMode;

    public void Execute()
    {
        // When both modes are equal, nothing is set, sent or registered.
        if (oldPivotMode != newPivotMode)
        {
            RTEditor.MonoSingletonBase<RTEditor.EditorGizmoSystem>.Instance.ActivePivotMode = newPivotMode;
            ListenerNotifier.SendToInterestedListeners(oldPivotMode, newPivotMode);
            RTEditor.MonoSingletonBase<RTEditor.EditorUndoRedoSystem>.Instance.RegisterAction(this);
        }
    }

    public void Undo()
    {
        RTEditor.MonoSingletonBase<RTEditor.EditorGizmoSystem>.Instance.ActivePivotMode = oldPivotMode;
        // The arguments are swapped so listeners see the change from the new mode back to the old
        // one.
        ListenerNotifier.SendToInterestedListeners(newPivotMode, oldPivotMode);
    }

    public ValueChangeCommand(PivotMode oldPivotMode, PivotMode newPivotMode)
    {
        this.oldPivotMode = oldPivotMode;
        this.newPivotMode = newPivotMode;
    }

    public void Redo()
    {
        RTEditor.MonoSingletonBase<RTEditor.EditorGizmoSystem>.Instance.ActivePivotMode = newPivotMode;
        ListenerNotifier.SendToInterestedListeners(oldPivotMode, newPivotMode);
    }
}

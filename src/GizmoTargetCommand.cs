/*
 * Turns gizmos off and broadcasts the stored transform channel as one undo/redo step, registering
 * itself only when gizmo actions are enabled. Undo makes the stored channel active and reports the
 * change from the prior channel.
 */
using RTEditor;

public class GizmoTargetCommand : CommandBase, IUndoable, IRedoable, ICommand
{
    private TransformChannel mTransformChannel;

    public GizmoTargetCommand(TransformChannel transformChannel)
    {
        mTransformChannel = transformChannel;
    }

    public void Execute()
    {
        EditorGizmoSystem gizmoSystem = MonoSingletonBase<EditorGizmoSystem>.Instance;
        // When gizmo actions are off, nothing is sent or registered.
        if (!gizmoSystem.GizmoActionsOff)
        {
            gizmoSystem.TurnOffGizmos();

            GizmoMessage.SendToInterestedListeners(mTransformChannel);
            MonoSingletonBase<EditorUndoRedoSystem>.Instance.RegisterAction(this);
        }
    }

    public void Undo()
    {
        EditorGizmoSystem gizmoSystem = MonoSingletonBase<EditorGizmoSystem>.Instance;
        TransformChannel previousChannel = gizmoSystem.ActiveTransformChannel;
        gizmoSystem.ActiveTransformChannel = mTransformChannel;
        GizmoTypeChangedMessage.SendToInterestedListeners(previousChannel, mTransformChannel);
    }

    public void Redo()
    {
        EditorGizmoSystem gizmoSystem = MonoSingletonBase<EditorGizmoSystem>.Instance;
        // Repeats Execute's effect without the enabled check and without registering again.
        gizmoSystem.TurnOffGizmos();

        GizmoMessage.SendToInterestedListeners(mTransformChannel);
    }
}

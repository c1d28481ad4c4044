/*
 * Records a change of the editor's active transform channel: Execute applies it, notifies
 * listeners and registers itself for undo, while Undo and Redo swap between the stored channels.
 */
using RTEditor;
using UnityEngine;

public class GizmoStateCommand : CommandBase, IUndoable, IRedoable, ICommand
{
    public GizmoStateCommand(TransformChannel oldChannel, TransformChannel newChannel)
    {
        _oldChannel = oldChannel;
        _newChannel = newChannel;
    }

    public void Execute()
    {
        EditorGizmoSystem gizmoSystem = MonoSingletonBase<EditorGizmoSystem>.Instance;
        // An unchanged channel is skipped unless gizmos are off; in that case even the same
        // channel is applied, announced and recorded.
        if (_oldChannel != _newChannel || gizmoSystem.AreGizmosTurnedOff)
        {
            gizmoSystem.ActiveTransformChannel = _newChannel;
            GizmoTypeChangedMessage.SendToInterestedListeners(_oldChannel, _newChannel);
            MonoSingletonBase<EditorUndoRedoSystem>.Instance.RegisterAction(this);
        }
    }

    public void Undo()
    {
        MonoSingletonBase<EditorGizmoSystem>.Instance.ActiveTransformChannel = _oldChannel;
        // Arguments are reversed, so listeners see a change from the new channel back to the old.
        GizmoTypeChangedMessage.SendToInterestedListeners(_newChannel, _oldChannel);
    }

    public void Redo()
    {
        MonoSingletonBase<EditorGizmoSystem>.Instance.ActiveTransformChannel = _newChannel;
        GizmoTypeChangedMessage.SendToInterestedListeners(_oldChannel, _newChannel);
    }

    private TransformChannel _oldChannel;
    private TransformChannel _newChannel;
}

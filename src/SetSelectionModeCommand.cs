/// <summary>
/// Sets the editor's object selection mode to the constructor's mode, notifies listeners, and
/// registers itself so that undo and redo switch between the previous and new modes.
/// </summary>
public class SetSelectionModeCommand : CommandBase, IUndoable, IRedoable, ICommand
{
	private ApplyScope oldMode;
	private ApplyScope newMode;

	public void Execute()
	{
		RTEditor.ObjectSelectionSettings objectSelectionSettings = RTEditor.MonoSingletonBase<RTEditor.EditorObjectSelection>.Instance.ObjectSelectionSettings;
		// The old mode is captured here rather than at construction, so undo restores the mode
		// that was active just before Execute ran.
		oldMode = objectSelectionSettings.ObjectSelectionMode;
		// An unchanged mode records no undo step.
		if (newMode != oldMode)
		{
			objectSelectionSettings.ObjectSelectionMode = newMode;
			SelectionModeListener.SendToInterestedListeners(newMode);
			RTEditor.MonoSingletonBase<RTEditor.EditorUndoRedoSystem>.Instance.RegisterAction(this);
		}
	}

	public SetSelectionModeCommand(ApplyScope mode)
	{
		// Both fields start equal, so Undo and Redo do nothing until Execute records a different
		// old mode.
		oldMode = mode;
		newMode = mode;
	}

	public void Redo()
	{
		if (newMode != oldMode)
		{
			RTEditor.MonoSingletonBase<RTEditor.EditorObjectSelection>.Instance.ObjectSelectionSettings.ObjectSelectionMode = newMode;
			SelectionModeListener.SendToInterestedListeners(newMode);
		}
	}

	public void Undo()
	{
		if (newMode != oldMode)
		{
			RTEditor.MonoSingletonBase<RTEditor.EditorObjectSelection>.Instance.ObjectSelectionSettings.ObjectSelectionMode = oldMode;
			SelectionModeListener.SendToInterestedListeners(oldMode);
		}
	}
}

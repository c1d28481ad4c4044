using UnityEngine;
using RTEditor;

// Changes the coordinate space in which the gizmos operate and supports undo and redo
public class TransformEditCommand : CommandBase, IUndoable, IRedoable, ICommand
{
	#region Class Data Members
	// Used to record the old and new coordinate space
	private CoordinateSpace m_oldSpace;
	private CoordinateSpace m_newSpace;
	#endregion

	#region Class Constructor
	public TransformEditCommand(CoordinateSpace oldSpace, CoordinateSpace newSpace)
	{
		m_oldSpace = oldSpace;
		m_newSpace = newSpace;
	}
	#endregion

	#region Command Implementation
	public void Execute()
	{
		// Equal spaces do nothing, so no listener is notified and no undo entry is recorded for a
		// switch that changes nothing.
		if (m_oldSpace != m_newSpace)
		{
			MonoSingletonBase<EditorGizmoSystem>.Instance.TransformSpace = m_newSpace;
			TransformSpaceChangedArgs.SendToInterestedListeners(m_oldSpace, m_newSpace);
			// Registration happens only after the space is applied and announced, so undo history
			// never holds an unapplied switch.
			MonoSingletonBase<EditorUndoRedoSystem>.Instance.RegisterAction(this);
		}
	}

	public void Undo()
	{
		MonoSingletonBase<EditorGizmoSystem>.Instance.TransformSpace = m_oldSpace;
		// Arguments are reversed relative to Execute, so listeners see the switch from the new
		// space back to the old one.
		TransformSpaceChangedArgs.SendToInterestedListeners(m_newSpace, m_oldSpace);
	}

	public void Redo()
	{
		MonoSingletonBase<EditorGizmoSystem>.Instance.TransformSpace = m_newSpace;
		TransformSpaceChangedArgs.SendToInterestedListeners(m_oldSpace, m_newSpace);
	}
	#endregion
}

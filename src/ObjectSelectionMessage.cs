/*
 * Signals a selection change with a message that carries only its event tag, sent through the
 * shared GizmoListener instance.
 */
using RTEditor;
using static Singleton<GizmoListener>;

public class ObjectSelectionMessage : SnapModeSource
{
	public ObjectSelectionMessage()
		: base(GizmoEvents.ObjectSelectionChanged)
	{
	}

	public static void SendToInterestedListeners()
	{
		ObjectSelectionMessage obj = new ObjectSelectionMessage();
		Instance.SendMessageToInterestedListeners(obj);
	}
}

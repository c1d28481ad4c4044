/// <summary>
/// Wraps a gizmo in a message that the base constructor tags with GizmoTransformOperationWasUndone.
/// SendToInterestedListeners builds a new one on each call and passes it to the GizmoListener
/// singleton.
/// </summary>
public class GizmoUndoneArgs : SnapModeSource
{
	public GizmoUndoneArgs(RTEditor.Gizmo gizmo) : base(GizmoEvents.GizmoTransformOperationWasUndone)
	{
		this.gizmo = gizmo;
	}

	public RTEditor.Gizmo CurrentGizmo
	{
		get
		{
			return this.gizmo;
		}
	}

	public static void SendToInterestedListeners(RTEditor.Gizmo gizmo)
	{
		GizmoUndoneArgs args = new GizmoUndoneArgs(gizmo);
		Singleton<GizmoListener>.Instance.SendMessageToInterestedListeners(args);
	}

	private RTEditor.Gizmo gizmo;
}

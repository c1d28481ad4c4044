/// <summary>
/// Wraps a gizmo in a message that the base constructor tags with GizmoTransformOperationWasRedone.
/// SendToInterestedListeners builds a new one on each call and passes it to the GizmoListener
/// singleton.
/// </summary>
public class GizmoRedoneArgs : SnapModeSource
{
	public GizmoRedoneArgs(RTEditor.Gizmo gizmo) : base(GizmoEvents.GizmoTransformOperationWasRedone)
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
		GizmoRedoneArgs args = new GizmoRedoneArgs(gizmo);
		Singleton<GizmoListener>.Instance.SendMessageToInterestedListeners(args);
	}

	private RTEditor.Gizmo gizmo;
}

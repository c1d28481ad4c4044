/// <summary>
/// Builds a new notifier tagged GizmoEvents.VertexSnappingDisabled and passes it to the
/// GizmoListener singleton's SendMessageToInterestedListeners.
/// </summary>
public class SnapDisabledNotifier : SnapModeSource
{
	public static void SendToInterestedListeners()
	{
		SnapDisabledNotifier message = new SnapDisabledNotifier();
		Singleton<GizmoListener>.Instance.SendMessageToInterestedListeners(message);
	}

	public SnapDisabledNotifier() : base(GizmoEvents.VertexSnappingDisabled)
	{
	}
}

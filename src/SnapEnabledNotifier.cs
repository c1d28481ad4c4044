/// <summary>
/// Builds a new notifier tagged GizmoEvents.VertexSnappingEnabled and passes it to the
/// GizmoListener singleton's SendMessageToInterestedListeners.
/// </summary>
public class SnapEnabledNotifier : SnapModeSource
{
	public static void SendToInterestedListeners()
	{
		SnapEnabledNotifier message = new SnapEnabledNotifier();
		Singleton<GizmoListener>.Instance.SendMessageToInterestedListeners(message);
	}

	public SnapEnabledNotifier() : base(GizmoEvents.VertexSnappingEnabled)
	{
	}
}

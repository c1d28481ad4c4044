/// <summary>
/// Message tagged with the ObjectSelectionModeChanged event that carries an ApplyScope; the static
/// helper wraps a scope and broadcasts it through the GizmoListener singleton.
/// </summary>
public class SelectionModeListener : SnapModeSource
{
	private ApplyScope context;

	public SelectionModeListener(ApplyScope context) : base(GizmoEvents.ObjectSelectionModeChanged)
	{
		this.context = context;
	}

	public ApplyScope Context
	{
		get
		{
			return context;
		}
	}

	/// <summary>
	/// Each call creates a fresh message.
	/// </summary>
	public static void SendToInterestedListeners(ApplyScope context)
	{
		SelectionModeListener message = new SelectionModeListener(context);
		Singleton<GizmoListener>.Instance.SendMessageToInterestedListeners(message);
	}
}

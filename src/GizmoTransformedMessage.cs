/*
 * Wraps a gizmo in a message tagged as a gizmo-transformed-objects event and sends it to
 * interested listeners through the shared GizmoListener instance.
 */
using RTEditor;
using static Singleton<GizmoListener>;

public class GizmoTransformedMessage : SnapModeSource
{
	private Gizmo _gizmo;

	public GizmoTransformedMessage(Gizmo gizmo)
		: base(GizmoEvents.GizmoTransformedObjects)
	{
		_gizmo = gizmo;
	}

	public static void SendToInterestedListeners(Gizmo gizmo)
	{
		GizmoTransformedMessage obj = new GizmoTransformedMessage(gizmo);
		Instance.SendMessageToInterestedListeners(obj);
	}

	/// <summary>
	/// Receivers use this to learn which gizmo did the transform.
	/// </summary>
	public Gizmo CurrentGizmo => _gizmo;
}

/// <summary>
/// Stores the GizmoEvents value fixed at construction, exposed read-only through SnapMode.
/// </summary>
public abstract class SnapModeSource
{
	public GizmoEvents SnapMode
	{
		get
		{
			return this.snapMode;
		}
	}

	public SnapModeSource(GizmoEvents snapMode)
	{
		this.snapMode = snapMode;
	}

	private GizmoEvents snapMode;
}

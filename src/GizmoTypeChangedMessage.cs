/// <summary>
/// Wraps two TransformChannel values in a message tagged GizmoEvents.ActiveGizmoTypeChanged; the
/// static sender builds one and passes it to the Singleton&lt;GizmoListener&gt; instance's
/// SendMessageToInterestedListeners.
/// </summary>
public class GizmoTypeChangedMessage : SnapModeSource
{
	private TransformChannel _firstValue;

	private TransformChannel _secondValue;

	public GizmoTypeChangedMessage(TransformChannel firstValue, TransformChannel secondValue)
		: base(GizmoEvents.ActiveGizmoTypeChanged)
	{
		_firstValue = firstValue;
		_secondValue = secondValue;
	}

	public static void SendToInterestedListeners(TransformChannel firstValue, TransformChannel secondValue)
	{
		// Each call builds a fresh message, so nothing is cached or reused between sends.
		Singleton<GizmoListener>.Instance.SendMessageToInterestedListeners(new GizmoTypeChangedMessage(firstValue, secondValue));
	}

	public TransformChannel FirstValue => _firstValue;

	public TransformChannel SecondValue => _secondValue;
}

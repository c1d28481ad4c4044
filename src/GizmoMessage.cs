/// <summary>
/// Packages a TransformChannel as a message tagged GizmosTurnedOff and dispatches it through the
/// GizmoListener singleton.
/// </summary>
public class GizmoMessage :
    SnapModeSource
{
    private TransformChannel payload;
    public TransformChannel Payload => payload;

    public GizmoMessage(TransformChannel channel) : base(GizmoEvents.GizmosTurnedOff)
    {
        payload = channel;
    }

    public static void SendToInterestedListeners(TransformChannel channel)
    {
        // Each call builds a new message, so no message instance is shared between sends.
        var message = new GizmoMessage(channel);
        Singleton<GizmoListener>.Instance.SendMessageToInterestedListeners(message);
    }
}

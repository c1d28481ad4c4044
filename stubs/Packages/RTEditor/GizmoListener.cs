// Stand-ins for Runtime Transform Gizmos' messages: event kinds, singleton holder, listener registry, pivot message, command base.
using System.Collections.Generic;

public enum GizmoEvents
{
    GizmosTurnedOff,
    ActiveGizmoTypeChanged,
    GizmoTransformedObjects,
    GizmoTransformOperationWasUndone,
    GizmoTransformOperationWasRedone,
    GizmoTransformPivotPointChanged,
    ObjectSelectionChanged,
    ObjectsAddedToSelectionMask,
    ObjectsRemovedFromSelectionMask,
    ObjectSelectionModeChanged,
    VertexSnappingEnabled,
    VertexSnappingDisabled,
    TransformSpaceChanged
}

public class Singleton<T> where T : class, new()
{
    private static readonly T instance = new T();

    public static T Instance
    {
        get { return instance; }
    }
}

public class GizmoListener
{
    private readonly Dictionary<GizmoEvents, List<IMessageResponder>> listeners = new Dictionary<GizmoEvents, List<IMessageResponder>>();

    public void RegisterListenerForMessage(GizmoEvents kind, IMessageResponder listener)
    {
        List<IMessageResponder> list;
        if (!listeners.TryGetValue(kind, out list)) listeners[kind] = list = new List<IMessageResponder>();
        if (!list.Contains(listener)) list.Add(listener);
    }

    public void UnregisterListenerForMessage(GizmoEvents kind, IMessageResponder listener)
    {
        List<IMessageResponder> list;
        if (listeners.TryGetValue(kind, out list)) list.Remove(listener);
    }

    public void SendMessageToInterestedListeners(SnapModeSource message)
    {
        List<IMessageResponder> list;
        if (!listeners.TryGetValue(message.SnapMode, out list)) return;
        foreach (IMessageResponder listener in list.ToArray()) listener.RespondToMessage(message);
    }
}

// Message sent when the gizmos' pivot mode changes.
public class ListenerNotifier : SnapModeSource
{
    public ListenerNotifier(PivotMode oldPivotMode, PivotMode newPivotMode)
        : base(GizmoEvents.GizmoTransformPivotPointChanged)
    {
        OldPivotMode = oldPivotMode;
        NewPivotMode = newPivotMode;
    }

    public PivotMode OldPivotMode { get; private set; }

    public PivotMode NewPivotMode { get; private set; }

    public static void SendToInterestedListeners(PivotMode oldPivotMode, PivotMode newPivotMode)
    {
        Singleton<GizmoListener>.Instance.SendMessageToInterestedListeners(new ListenerNotifier(oldPivotMode, newPivotMode));
    }
}

public abstract class CommandBase
{
}

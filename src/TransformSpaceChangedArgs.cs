/*
 * Wraps a source and a target CoordinateSpace in a message tagged with
 * GizmoEvents.TransformSpaceChanged, and hands it to the GizmoListener singleton for delivery.
 */
using UnityEngine;

public class TransformSpaceChangedArgs : SnapModeSource
{
	private CoordinateSpace _source;

	private CoordinateSpace _target;

	public CoordinateSpace Source => _source;

	public CoordinateSpace Target => _target;

	public TransformSpaceChangedArgs(CoordinateSpace source, CoordinateSpace target)
		: base(GizmoEvents.TransformSpaceChanged)
	{
		_source = source;
		_target = target;
	}

	public static void SendToInterestedListeners(CoordinateSpace source, CoordinateSpace target)
	{
		TransformSpaceChangedArgs message = new TransformSpaceChangedArgs(source, target);
		// Each call builds a fresh message, so separate sends share no state.
		Singleton<GizmoListener>.Instance.SendMessageToInterestedListeners(message);
	}
}

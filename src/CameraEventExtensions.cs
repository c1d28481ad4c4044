/*
 * Converts a ReflectionOrder into the Unity CameraEvent it stands for.
 */
using UnityEngine.Rendering;

internal static class CameraEventExtensions
{
	public static CameraEvent ToUnityCameraEvent(this ReflectionOrder order)
	{
		if (order == ReflectionOrder.BeforeLighting)
		{
			return CameraEvent.BeforeLighting;
		}
		// Any value except BeforeLighting, even an undefined cast, maps to BeforeReflections.
		return CameraEvent.BeforeReflections;
	}
}

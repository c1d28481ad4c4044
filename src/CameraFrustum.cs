/*
 * Fills one shared static array with a camera's six frustum planes, overwriting it on each call,
 * through a non-public Unity method bound once by reflection.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class CameraFrustum
{
	public static Plane[] FrustumPlanes = new Plane[6];

	/// <summary>
	/// If the method lookup returns null, CreateDelegate throws and the type initializer fails.
	/// </summary>
	private static readonly System.Action<Plane[], Matrix4x4> extractPlanes = (System.Action<Plane[], Matrix4x4>)Delegate.CreateDelegate(typeof(System.Action<Plane[], Matrix4x4>), typeof(GeometryUtility).GetMethod("Internal_ExtractPlanes", BindingFlags.Static | BindingFlags.NonPublic));

	public static void CalculateFrustrumPlanes(Camera camera)
	{
		// Projection times world-to-camera gives the world-to-clip matrix, so the planes come out
		// in world space.
		extractPlanes(FrustumPlanes, camera.projectionMatrix * camera.worldToCameraMatrix);
	}
}

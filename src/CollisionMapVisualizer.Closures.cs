/*
 * Lifts points above a collision node by its clamped height, and holds static delegate fields for
 * turning vectors into world points.
 */
using System;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using UnityEngine;

public partial class CollisionMapVisualizer : MonoBehaviour
{
	private sealed class NodeHolder
	{
		public CollisionNode TargetNode;

		internal Vector3 LiftPointWithinHeightPoint1To5(Vector3 point)
		{
			// The height is clamped to the range 0.1 to 5, so a height of 8 raises y by 5 and a
			// height of 0 raises it by 0.1.
			return new Vector3(point.x, point.y + Mathf.Clamp(TargetNode.Height, 0.1f, 5f), point.z);
		}
	}

	[Serializable]
	private sealed partial class DelegateCache
	{
		public static readonly DelegateCache Instance = new DelegateCache();

		public static Func<Vec2, Vector3> CachedBoundsConverter;

		public static Func<Vector3, Vector3> CachedLiftConverter;

		public static Func<Vec2, Vector3> CachedNodeBoundsConverter;
	}
}

/*
 * Two methods with identical bodies turn a 2D map position into a client-space point that lies on
 * the static surface.
 */
using CoreUtil.ShardEngineMath;
using UnityEngine;


public partial class CollisionMapVisualizer : MonoBehaviour
{
	private sealed partial class DelegateCache
	{
		internal Vector3 MapToClientCell(Vec2 mapPos)
		{
			Vector3 vector = PositionConverter.ConvertToClientPos(mapPos, false);
			// Keeps the converted x and z and replaces y with the surface height at that point.
			return new Vector3(vector.x, PositionConverter.GetStaticSurfaceY(vector), vector.z);
		}

		internal Vector3 MapToClientRoute(Vec2 mapPos)
		{
			Vector3 vector = PositionConverter.ConvertToClientPos(mapPos, false);
			return new Vector3(vector.x, PositionConverter.GetStaticSurfaceY(vector), vector.z);
		}
	}
}

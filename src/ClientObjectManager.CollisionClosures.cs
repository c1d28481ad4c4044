/*
 * Two nested helpers turn a 3D rect into a CollisionEntry. One combines the rect with its captured
 * points through CollisionPathMap and stores a Rect2 of the result plus its max Y as height. The
 * other hands the rect and its stored client to the manager.
 */
using CoreUtil;
using UnityEngine;

public partial class ClientObjectManager : MonoBehaviour
{
    private sealed partial class CollisionPathCapture
    {
        internal CollisionEntry BuildCollisionEntry(ShardEngineMath.Rect3 rect)
        {
            var bounds = CollisionPathMap.GetWorldCollisionBounds(BasePoint, FirstOffset, PointC,
                rect);
            // Height is read separately from the bounds' max Y.
            return new CollisionEntry
            {
                CollisionBounds = new ShardEngineMath.Rect2(bounds), Height = bounds.GetMaxY()
            };
        }
    }

    private sealed partial class CollisionBoundsClosure
    {
        public ClientObjectManager Manager;
        public ClientObject Client;

        internal CollisionEntry LookupEntryByRect06(ShardEngineMath.Rect3 rect)
        {
            // Manager and Client must both be assigned before this is called.
            return Manager.GetCollisionEntryFromRect(Client, rect);
        }
    }
}

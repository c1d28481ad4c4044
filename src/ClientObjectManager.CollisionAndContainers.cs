/*
 * Turns object-local collision rectangles into world-space collision entries, and rebuilds an
 * object's static collision entries when the server sends new bounds. It also enumerates the
 * objects held in a container and moves local-player control onto another mobile object. Collision
 * rebuilding applies only to uncontained, non-mobile objects, and it clears old entries before
 * adding new ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using ShardsXML.SeedObject;

public partial class ClientObjectManager : MonoBehaviour 
{
    public CollisionEntry GetCollisionEntryFromRect( ClientObject engineObject, Rect3 rect )
    {
        // Position is taken in server space, so Height is the top of the world bounds minus the
        // object's server Y. For example, a bounds top at Y 5 over a position Y of 2 gives a
        // Height of 3.
        var position = PositionConverter.ConvertToServerPos(engineObject.transform.position, false);
        var rotation = PositionConverter.CreateFromVector3( engineObject.transform.eulerAngles );
        var scale = PositionConverter.CreateFromVector3( engineObject.transform.localScale );

        Rect3 result = CollisionPathMap.GetWorldCollisionBounds( position, rotation, scale, rect );
        return new CollisionEntry()
        {
            CollisionBounds = new Rect2( result ),
            Height = result.UpperTopLeft.Y - position.Y
        };
    }

    void ProcessCollisionUpdate(DynamicObject engineObject, NetMessage obj)
    {
        BoundsUpdateMessage boundsUpdate = (BoundsUpdateMessage)obj;

        // A missing Bounds list becomes an empty list, so the proxy never holds null.
        engineObject.ClientObjectProxy.LocalCollisionBounds = ( ((boundsUpdate.Bounds == null) ? new List<Rect3>() : ListExtensions.ToList(boundsUpdate.Bounds))) ;

        bool isMobile = (engineObject as MobileInstance) != null;

        // Clearing before adding keeps the old entries from stacking with the new ones, since the
        // rebuild reads the bounds that were just stored.
        if ( engineObject.ContainerId == 0 && !isMobile)
        {
            ClearCollisionEntriesForObject( engineObject );
            AddCollisionEntriesFromServerBounds( engineObject );
        }
    }

    public IEnumerable GetObjectsInContainer( ulong containerId )
    {
        // The filter runs on each enumeration, so the results reflect the objects present at that
        // time, not at the time of this call.
        return new ContainedObjectEnumerator(-2) { Owner = this, ContainerId = containerId };
    }

    public void ChangeLocalPlayerObject(ulong engineObjectId)
    {
        GameObject gameObject = GetObjectById(engineObjectId);
        MobileInstance mobileInstance = gameObject == null ? null : gameObject.GetComponent<MobileInstance>();

        if (mobileInstance != null)
        {
            LocalPlayer localPlayer = GameObjectSingleton<ApplicationController>.Instance.Player.GetComponent<LocalPlayer>();

            // Each new component is initialized from the component it replaces on the other
            // object, so the old components are destroyed only after both Initialize calls.
            MobileInstance newMobileInstance = GameObjectSingleton<ApplicationController>.Instance.Player.gameObject.AddComponent<MobileInstance>();
            LocalPlayer newLocalPlayer = gameObject.AddComponent<LocalPlayer>();

            newMobileInstance.Initialize(localPlayer);
            newLocalPlayer.Initialize(mobileInstance);

            UnityEngine.Object.Destroy(mobileInstance);
            UnityEngine.Object.Destroy(localPlayer);

            GameObjectSingleton<ApplicationController>.Instance.Player = newLocalPlayer;
            InputController.Instance.GetComponent<ObjectTransparencyController>().Initialize(newLocalPlayer);

            // The day-night centre follows the new player only while neither the free camera nor
            // flying is active.
            if ( DayNightCycle.Instance != null && !GodModeCommand.IsFreeCameraActive && !FlyCameraToggle.IsFlying )
            {
                DayNightCycle.Instance.GameCenter = newLocalPlayer.transform;
            }
        }
    }

    /// <summary>
    /// The live objects whose ContainerId is ContainerId, looked up afresh on each enumeration.
    /// </summary>
    private sealed class ContainedObjectEnumerator : IEnumerable<DynamicObject>
    {
        public ClientObjectManager Owner;
        public ulong ContainerId;

        public ContainedObjectEnumerator(int state)
        {
        }

        public IEnumerator<DynamicObject> GetEnumerator()
        {
            return Owner.DynamicObjects2.Where(item => item.ContainerId == ContainerId).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

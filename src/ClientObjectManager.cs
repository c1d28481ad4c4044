/*
 * Tracks networked dynamic objects and permanent map objects on the client and keeps the collision
 * path map in step with them. AddPermanentObject creates the collision map on first use and
 * rejects duplicate permanent ids. It caches local collision bounds once per client id, applies
 * any stored visual state, and then adds collision entries in server coordinates. DestroyObject
 * clears an object's collision entries, unequips it from its container mobile and drops it from
 * the lookup collections. It then destroys or pools the object at once, or hides it and queues it.
 * ProcessBaseUpdate copies spawn message fields onto an existing object.
 */
using CoreUtil;
using ShardsXML;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public partial class ClientObjectManager : MonoBehaviour
{
    Dictionary<Type, Action<DynamicObject, NetMessage>> ProcessorsByType;

    public string[] ClientObjectLibrary;

    public GameObject[] EffectsLibrary;

    public GameObject[] DecalsLibrary;

    public GameObject[] ClientObjectLibraryCache;

    public CollisionPathMap CollisionPathMap;

    [HideInInspector]
    public Transform RenderScenes;

    [HideInInspector]
    public Transform CarrySlot;

    public bool LoadObjectsSynchronously;

    private BoxCollider boxCollider;

    private bool isInitialized;

    /// <summary>
    /// Keyed by permanent id as uint, holding a visual state byte; AddPermanentObject applies only
    /// non-zero values.
    /// </summary>
    private Dictionary<uint, byte> permanentObjectStates;

    /// <summary>
    /// Local-space collision rectangles per client id, created lazily and filled at most once per
    /// id by AddPermanentObject.
    /// </summary>
    private Dictionary<int, List<ShardEngineMath.Rect3>> ClientCollisionBounds;

    /// <summary>
    /// Set by MarkInitialized; no shown code clears it.
    /// </summary>
    private bool IsInitialized;

    private bool IsBusy;

    public void MarkInitialized()
    {
        IsInitialized = true;
    }

    /// <summary>
    /// Only the first child of CarrySlot counts, and the result is null when that child has no
    /// DynamicObject component.
    /// </summary>
    public DynamicObject GetCarriedObject()
    {
        if (CarrySlot.childCount > 0)
        {
            return CarrySlot.GetChild(0).GetComponent<DynamicObject>();
        }
        return null;
    }

    public void DestroyObject(DynamicObject dObject, bool destroyNow)
    {
        // Unity's overloaded comparison also treats an already destroyed object as null, so it is
        // skipped here.
        if (!(dObject != null))
        {
            return;
        }
        // Entries are found by the object's id plus its current position in server 2D coordinates,
        // so this runs before the object is hidden or destroyed.
        ClearCollisionEntriesForObject(dObject);
        // If the container found by ContainerId is not a MobileInstance, no unequip is done.
        if (dObject.IsEquipped && Instance != null)
        {
            MobileInstance mobileInstance = Instance.GetDynamicObjectById(dObject.ContainerId) as MobileInstance;
            if (mobileInstance != null)
            {
                mobileInstance.UnequipObject(dObject.ObjectId);
            }
        }
        ObjectsById.Remove(dObject.ObjectId);
        MobileInstance item = dObject as MobileInstance;
        if (item != null)
        {
            mobileInstances.Remove(item);
        }
        DynamicObjects2.Remove(dObject);
        dynamicObjects.Remove(dObject);
        if (destroyNow)
        {
            // In synchronous mode the pool is bypassed entirely.
            if (LoadObjectsSynchronously)
            {
                UnityEngine.Object.Destroy(dObject.gameObject);
                return;
            }
            // Objects carrying PoolGroupData have their data cleared by PoolOutObjectData before
            // they go back to their pool group.
            PoolGroupData component = dObject.GetComponent<PoolGroupData>();
            if (component != null)
            {
                dObject.PoolOutObjectData();
                objectPool.PoolDestroy(component.groupID, component.gameObject);
            }
            else
            {
                UnityEngine.Object.Destroy(dObject.gameObject);
            }
        }
        else
        {
            // The deferred path only deactivates the GameObject, so the audio zone's OnDestroy is
            // called by hand to stop it now.
            dObject.PendingDestroy = true;
            dObject.gameObject.SetActive(value: false);
            FMODAudioZone component2 = dObject.gameObject.GetComponent<FMODAudioZone>();
            if (component2 != null)
            {
                component2.OnDestroy();
            }
            destroyQueue.Enqueue(dObject.gameObject);
        }
    }

    /// <summary>
    /// A null lookup result is ignored by the other overload.
    /// </summary>
    public void DestroyObject(ulong objectId, bool destroyNow)
    {
        DynamicObject dynamicObject = GetDynamicObjectById(objectId);
        DestroyObject(dynamicObject, destroyNow);
    }

    public bool IsLoading => IsBusy;

    public void ClearCollisionEntriesForPermanentObject(ClientObject cObject)
    {
        // The permanent id is cast to uint, matching the key used when the entries were added.
        CollisionPathMap.RemoveCollisionEntriesForPermanentObject((uint)cObject.PermanentId, PositionConverter.ConvertToServerPos2(cObject.transform.position));
    }

    /// <summary>
    /// Parks the object at the world origin with identity rotation and the loaded prefab's scale,
    /// so the computed bounds are local to the prefab. The parent, position, rotation and scale are
    /// then restored. The parent is cleared first so that the zeroed pose is in world space. If the
    /// prefab cannot be loaded, the list is empty.
    /// </summary>
    public List<ShardEngineMath.Rect3> GenerateLocalCollisionBoundsForClientID(ClientObject clientObject)
    {
        List<ShardEngineMath.Rect3> list = new List<ShardEngineMath.Rect3>();
        GameObject gameObject = Instance.LoadClientObject(clientObject.ClientId, clientObject.CustomObjectLibrary);
        if (gameObject != null)
        {
            Transform transform = clientObject.transform;
            Vector3 position = transform.position;
            Quaternion rotation = transform.rotation;
            Vector3 localScale = transform.localScale;
            Transform parent = clientObject.transform.parent;
            transform.parent = null;
            transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
            transform.localScale = gameObject.transform.localScale;
            clientObject.CalculateCollisionBounds();
            if (clientObject.LocalCollisionBounds.Any())
            {
                list.AddRange(clientObject.LocalCollisionBounds);
            }
            transform.parent = parent;
            transform.SetPositionAndRotation(position, rotation);
            transform.localScale = localScale;
        }
        return list;
    }

    public void AddPermanentObjectCollisionEntries(ClientObject clientObject)
    {
        if (!clientObject.PermanentObject)
        {
            return;
        }
        Transform transform = clientObject.transform;
        // Position, scale and Euler rotation are truncated to three decimals before being combined
        // with the cached local bounds.
        ShardEngineMath.Vec3 position = PositionConverter.ConvertToServerPos(transform.position, false);
        position.X = CropPrecision(position.X);
        position.Y = CropPrecision(position.Y);
        position.Z = CropPrecision(position.Z);
        ShardEngineMath.Vec3 localScale = new ShardEngineMath.Vec3(CropPrecision(transform.localScale.x), CropPrecision(transform.localScale.y), CropPrecision(transform.localScale.z));
        ShardEngineMath.Vec3 rotation = new ShardEngineMath.Vec3(CropPrecision(transform.rotation.eulerAngles.x), CropPrecision(transform.rotation.eulerAngles.y), CropPrecision(transform.rotation.eulerAngles.z));
        List<ShardEngineMath.Rect3> collisionBoundsForClientID = GetCollisionBoundsForClientID(clientObject.ClientId);
        // No entries are added when no bounds are known for this client id.
        if (collisionBoundsForClientID == null)
        {
            return;
        }
        IEnumerable<CoreUtil.CollisionEntry> enumerable = null;
        enumerable = from p in collisionBoundsForClientID
                     select PositionConverter.ConvertToCollisionEntry(p, position, localScale, rotation);
        if (enumerable == null)
        {
            return;
        }
        // The query runs here, and each local rectangle becomes one entry registered under the
        // permanent id.
        foreach (CoreUtil.CollisionEntry item in enumerable)
        {
            CollisionPathMap.AddPermanentCollisionEntry((uint)clientObject.PermanentId, item);
        }
    }

    public void AddPermanentObject(ClientObject clientObject)
    {
        // The map is sized from MapData's extents the first time any permanent object is added.
        if (CollisionPathMap == null)
        {
            CollisionPathMap = new CoreUtil.CollisionPathMap(new ShardEngineMath.Vec2(MapData.Instance.MapExtents.x, MapData.Instance.MapExtents.y));
        }
        // An object with PermanentId 0 skips registration, bounds caching and visual state, but it
        // still reaches AddPermanentObjectCollisionEntries.
        if (clientObject.PermanentId != 0)
        {
            // A duplicate is logged and returns before any collision entries are added.
            if (PermanentObjectLookup.ContainsKey(clientObject.PermanentId))
            {
                Debug.LogError("[AddPermanentObject] There are two objects in the map with the same id! (" + clientObject.PermanentId + ")");
                return;
            }
            if (ClientCollisionBounds == null)
            {
                ClientCollisionBounds = new Dictionary<int, List<ShardEngineMath.Rect3>>();
            }
            // Objects sharing a client id reuse the first one's bounds, and client id 0 is never
            // cached.
            if (clientObject.ClientId != 0 && !ClientCollisionBounds.ContainsKey(clientObject.ClientId))
            {
                ClientCollisionBounds[clientObject.ClientId] = GenerateLocalCollisionBoundsForClientID(clientObject);
            }
            PermanentObjectLookup.Add(clientObject.PermanentId, clientObject);
            if (permanentObjectStates != null)
            {
                byte value = 0;
                // A missing or zero state leaves the object as it is. Otherwise children
                // implementing IVisualStateTarget get the value. If there are none, SetVisualState
                // is sent to the GameObject, and no error is raised when nothing receives it.
                if (permanentObjectStates.TryGetValue((uint)clientObject.PermanentId, out value) && value != 0)
                {
                    IVisualStateTarget[] componentsInChildren = clientObject.GetComponentsInChildren<IVisualStateTarget>();
                    if (componentsInChildren.Length != 0)
                    {
                        IVisualStateTarget[] array = componentsInChildren;
                        foreach (IVisualStateTarget target in array)
                        {
                            target.UpdateVisualState(value);
                        }
                    }
                    else
                    {
                        clientObject.gameObject.SendMessage("SetVisualState", value, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        AddPermanentObjectCollisionEntries(clientObject);
    }

    private void ProcessBaseUpdate(DynamicObject dObj, NetMessage p)
    {
        // The cast throws if p is not a SpawnObjectMessage.
        SpawnObjectMessage spawnObjectMessage = (SpawnObjectMessage)p;
        // Appearance is reloaded only when ObjectId differs from the proxy's current ClientId.
        if (dObj.ClientObjectProxy.ClientId != (long)spawnObjectMessage.ObjectId)
        {
            dObj.ChangeAppearance((int)spawnObjectMessage.ObjectId, spawnObjectMessage.Prefab);
        }
        dObj.Cloaked = spawnObjectMessage.IsStatic;
        dObj.HueIndex = (int)spawnObjectMessage.TypeId;
        dObj.BaseColor = PositionConverter.ConvertToColor(spawnObjectMessage.OwnerId);
        // Scale is applied only to objects that are not inside a container.
        if (dObj.ContainerId == 0L)
        {
            dObj.UpdateScale(spawnObjectMessage.Position);
        }
        if (dObj.DisplayName != spawnObjectMessage.ObjectName)
        {
            // A set DisplayName property keeps the name unchanged, but the tooltip is still
            // refreshed.
            if (dObj.GetObjectProperty<string>("DisplayName") == null)
            {
                dObj.SetDisplayName(spawnObjectMessage.ObjectName);
            }
            dObj.RefreshTooltip();
        }
    }

    public void ClearCollisionEntriesForObject(DynamicObject momo)
    {
        if (CollisionPathMap != null)
        {
            CollisionPathMap.RemoveCollisionEntriesForObject(momo.ObjectId, PositionConverter.ConvertToServerPos2(momo.transform.position));
        }
    }

    private float CropPrecision(float value)
    {
        // This truncates toward zero, for example 1.23456 to 1234 to 1.234, and -1.23456 to
        // -1.234.
        return (float)((int)(value * 1000f)) / 1000f;
    }

    /// <summary>
    /// Exposes the live collection that DestroyObject removes mobiles from.
    /// </summary>
    public IEnumerable<MobileInstance> MovingObjects => mobileInstances;

}

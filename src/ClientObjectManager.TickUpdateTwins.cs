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
    [HideInInspector]
    public Dictionary<int, ClientObject> PermanentObjectLookup;

    private Dictionary<ulong, GameObject> ObjectsById;

    private List<ObjectChange> deferredSpawns;

    private Queue<ObjectChange> spawnQueue;

    private Queue<GameObject> destroyQueue;

    private HashSet<ulong> LoadedIds;

    private List<MobileInstance> mobileInstances;

    private List<DynamicObject> DynamicObjects2;

    private List<DynamicObject> dynamicObjects;

    private ObjectPool2 objectPool;

    public void TickUpdate()
    {
        LoadedIds.Clear();
        int count = spawnQueue.Count;
        if (count > 0)
        {
            // Spawns are drained in batches of ceil(count / 1473): 1 to 1473 queued gives one
            // spawn this tick, 1474 gives two. The batch size grows with the backlog, so a large
            // backlog still clears over a bounded number of ticks.
            int num = (int)Mathf.Ceil((float)count / 1473f);
            for (int i = num; i > 0; i--)
            {
                ObjectChange objectChange = spawnQueue.Dequeue();
                if (LoadObjectsSynchronously)
                {
                    CreateObject(objectChange.ObjectId, objectChange.Tag, objectChange.Messages);
                }
                else
                {
                    StartCoroutine(CreateObjectCoroutine(objectChange.ObjectId, objectChange.Tag, objectChange.Messages));
                }
            }
            // Whatever is still queued after this tick's batch is recorded in LoadedIds. The
            // deferred-update pass below uses it to hold back updates for objects that do not
            // exist yet.
            foreach (ObjectChange item in spawnQueue)
            {
                LoadedIds.Add(item.ObjectId);
            }
        }
        int count2 = destroyQueue.Count;
        if (count2 > 0)
        {
            // Destroys are drained the same way in batches of ceil(count / 1252): 1 to 1252 queued
            // gives one destroy per tick.
            int num2 = (int)Mathf.Ceil((float)count2 / 1252f);
            for (int j = num2; j > 0; j--)
            {
                GameObject gameObject = destroyQueue.Dequeue();
                if (LoadObjectsSynchronously)
                {
                    UnityEngine.Object.Destroy(gameObject);
                    continue;
                }
                // Pooled objects go back to their pool group instead of being destroyed.
                // PoolOutObjectData runs first so that stale object data is not carried into the
                // next reuse.
                PoolGroupData component = gameObject.GetComponent<PoolGroupData>();
                if (component != null)
                {
                    DynamicObject component2 = gameObject.GetComponent<DynamicObject>();
                    if (component2 != null)
                    {
                        component2.PoolOutObjectData();
                    }
                    objectPool.DeletePoolMember(component.groupID, gameObject);
                }
                else
                {
                    UnityEngine.Object.Destroy(gameObject);
                }
            }
        }
        if (deferredSpawns.Count > 0)
        {
            // The list is copied and cleared before the loop because entries that must wait are
            // re-added to deferredSpawns. Iterating the live list while adding to it would throw.
            ObjectChange[] array = deferredSpawns.ToArray();
            deferredSpawns.Clear();
            ObjectChange[] array2 = array;
            foreach (ObjectChange objectChange2 in array2)
            {
                bool flag = false;
                // In synchronous mode only ids still waiting in the spawn queue are held back. In
                // asynchronous mode every update is also held back on any tick that started spawn
                // coroutines (count > 0), since those objects may not be finished yet.
                if (LoadObjectsSynchronously)
                {
                    if (LoadedIds.Contains(objectChange2.ObjectId))
                    {
                        flag = true;
                    }
                    else
                    {
                        ApplyComponentUpdates(objectChange2.ObjectId, objectChange2.Messages);
                    }
                }
                else if (LoadedIds.Contains(objectChange2.ObjectId) || count > 0)
                {
                    flag = true;
                }
                else
                {
                    ProcessComponentUpdates(objectChange2.ObjectId, objectChange2.Messages);
                }
                if (flag)
                {
                    deferredSpawns.Add(objectChange2);
                }
            }
        }
        // Only visible objects get a surface position refresh and have their stopped events
        // released each tick.
        foreach (DynamicObject item2 in from p in AllObjects
                                        where p.Visible
                                        select p)
        {
            item2.UpdateSurfacePosition();
            item2.ReleaseStoppedEvents();
        }
        IsInitialized = true;
    }

    public ClientObject GetPermanentObjectById(int serverId)
    {
        if (PermanentObjectLookup.ContainsKey(serverId))
        {
            return PermanentObjectLookup[serverId];
        }
        return null;
    }

    public void ClearServerCollisionEntries(DynamicObject momo)
    {
        if (CollisionPathMap != null)
        {
            CollisionPathMap.RemoveCollisionEntriesForObject(momo.ObjectId, PositionConverter.ConvertToServerPos2(momo.transform.position));
        }
    }

    public void ClearCollisionEntriesForClientObject(DynamicObject momo)
    {
        if (CollisionPathMap != null)
        {
            CollisionPathMap.RemoveCollisionEntriesForObject(momo.ObjectId, PositionConverter.ConvertToServerPos2(momo.transform.position));
        }
    }

    public List<ShardEngineMath.Rect3> GetCollisionBoundsForPermanentID(int serverId)
    {
        if (ClientCollisionBounds != null && ClientCollisionBounds.ContainsKey(serverId))
        {
            return ClientCollisionBounds[serverId];
        }
        return null;
    }

    public MobileInstance GetMobileObject(ulong objectId)
    {
        DynamicObject dynamicObject = GetDynamicObjectById(objectId);
        if (dynamicObject != null && dynamicObject is MobileInstance)
        {
            return (MobileInstance)dynamicObject;
        }
        return null;
    }

    public void ProcessQueuedUpdates()
    {
        Debug.Log("NLST" + PermanentObjectLookup.Count);
        // The keys are copied to an array because values are written inside the loop. Writing to
        // the dictionary while enumerating its live key collection would throw.
        uint[] array = permanentObjectStates.Keys.ToArray();
        uint[] array2 = array;
        for (int i = 0; i < array2.Length; i++)
        {
            uint key = array2[i];
            // A state of 0 means there is nothing to apply. Every nonzero state is reset to 0
            // after it is applied, so a second call does nothing.
            if (permanentObjectStates[key] == 0)
            {
                continue;
            }
            if (ClientObjectManager.Instance.PermanentObjectLookup.TryGetValue((int)key, out var value))
            {
                IVisualStateTarget[] componentsInChildren = value.GetComponentsInChildren<IVisualStateTarget>();
                if (componentsInChildren.Length != 0)
                {
                    IVisualStateTarget[] array3 = componentsInChildren;
                    foreach (IVisualStateTarget obj in array3)
                    {
                        // Visual state targets always receive 1 here, whatever nonzero state was
                        // stored.
                        obj.UpdateVisualState(1);
                    }
                }
                else
                {
                    value.gameObject.SendMessage("TreeFall", 0, SendMessageOptions.DontRequireReceiver);
                }
            }
            permanentObjectStates[key] = 0;
        }
    }

    public void OnMapLoadComplete(List<ApplicationController.PreviewEntry> s, List<ApplicationController.ItemInfo> i, string worldInstanceId, int seed)
    {
        if (s.Count > 0)
        {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.RequestContent(1);
        }
        else
        {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendCreateCharacter("versions.txt", true, null);
        }
    }

    public DestructibleInstance GetDestructibleObject(ulong objectId)
    {
        DynamicObject dynamicObject = GetDynamicObject(objectId);
        if (dynamicObject != null && dynamicObject is DestructibleInstance)
        {
            return (DestructibleInstance)dynamicObject;
        }
        return null;
    }

    public static void ChangeShader(GameObject effect)
    {
        Renderer[] componentsInChildren = effect.GetComponentsInChildren<Renderer>();
        if (componentsInChildren != null)
        {
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                if (componentsInChildren[i].sharedMaterial != null)
                {
                    // Each shared material's shader is looked up again by its own name, which
                    // rebinds it to the shader of that name in the running player. Because the
                    // material is shared, this affects every renderer that uses it.
                    componentsInChildren[i].sharedMaterial.shader = Shader.Find(componentsInChildren[i].sharedMaterial.shader.name);
                }
            }
        }
    }

    public void SetLayerToTreeCutLayer(ClientObject clientObject)
    {
        if (clientObject.HasStump())
        {
            BoxCollider[] componentsInChildren = clientObject.GetComponentsInChildren<BoxCollider>(includeInactive: true);
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                BoxCollider boxCollider = componentsInChildren[i];
                // Only box colliders on child objects with this exact name add stump collision.
                // The entry's height is the top of the collider's world box.
                if (boxCollider.gameObject.name == "Custom/Diffuse-Hue")
                {
                    ShardEngineMath.Rect3 c = new ShardEngineMath.Rect3(PositionConverter.GetColliderWorldVertexPositions(boxCollider.transform, new Bounds(boxCollider.center, boxCollider.size)));
                    CoreUtil.CollisionEntry ce = new CoreUtil.CollisionEntry
                    {
                        CollisionBounds = new ShardEngineMath.Rect2(c),
                        Height = c.GetMaxY()
                    };
                    CollisionPathMap.AddPermanentCollisionEntry((uint)clientObject.PermanentId, ce);
                }
            }
        }
    }

    public IEnumerable GetDynamicObjectsByContainerId(ulong containerId)
    {
        return new ContainedObjectEnumerator(2)
        {
            Owner = this,
            ContainerId = containerId
        };
    }

    public IEnumerable<DynamicObject> AllObjects => dynamicObjects;

    internal void LoadPermanentObjectStates(ItemSlot[] slots)
    {
        TextAsset textAsset = null;
        // The map bundle's data is used when a bundle is loaded, and the Resources asset for the
        // current region otherwise.
        if (GameObjectSingleton<ApplicationController>.Instance.CurrentBundle != null)
        {
            textAsset = MapData.Instance.PermanentObjectsData;
        }
        if (textAsset == null)
        {
            textAsset = (TextAsset)Resources.Load("[0099FF]Enter Combat on Click[-]\nAutomatically enter combat when clicking on a hostile Player/NPC.\n\n(Used to make the game play more like action RPG's like Diablo)" + GameObjectSingleton<ApplicationController>.Instance.CurrentRegion + "labia");
        }
        if (textAsset != null)
        {
            MemoryStream stream = new MemoryStream(textAsset.bytes);
            XmlSerializer serializer = new XmlSerializer(typeof(SeedObject.WorldTemplateObjects));
            using (XmlReader reader = XmlReader.Create(stream))
            {
                SeedObject.WorldTemplateObjects templateObjects = serializer.Deserialize(reader) as SeedObject.WorldTemplateObjects;
                // Each matching template item becomes a key with state 0. Two items that parse to
                // the same key make ToDictionary throw.
                permanentObjectStates = ((IEnumerable<object>)templateObjects.Items)
                    .Where<object>(DelegateCache.Instance.MatchesObjectType)
                    .ToDictionary<object, uint, byte>(DelegateCache.Instance.ParseSecondUint, DelegateCache.Instance.ZeroByteConstant);
            }
            if (slots != null)
            {
                for (int i = 0; i < slots.Length; i++)
                {
                    uint id = slots[i].Id;
                    byte state = slots[i].Count;
                    ClientObject clientObject;
                    // A server slot with a nonzero state is applied at once if its object has
                    // already registered. Every slot, including state 0, overwrites the stored
                    // state.
                    if (state != 0 && PermanentObjectLookup.TryGetValue((int)id, out clientObject))
                    {
                        IVisualStateTarget[] targets = clientObject.GetComponentsInChildren<IVisualStateTarget>();
                        if (targets.Length != 0)
                        {
                            for (int j = 0; j < targets.Length; j++)
                            {
                                targets[j].UpdateVisualState(state);
                            }
                        }
                        else
                        {
                            clientObject.gameObject.SendMessage("_ReflectColor", state, SendMessageOptions.RequireReceiver);
                        }
                    }
                    permanentObjectStates[id] = state;
                }
            }
        }
        else
        {
            Debug.LogWarning("_TargetUV");
        }
        // IsBusy is cleared even when no data was found, so IsLoading never stays stuck on true.
        IsBusy = false;
    }

    private void ProcessColliderUpdate(DynamicObject dObj, NetMessage p)
    {
        BoundsUpdateMessage boundsUpdateMessage = (BoundsUpdateMessage)p;
        // A null bounds list from the server becomes an empty list, which clears the object's
        // collision.
        dObj.ClientObjectProxy.LocalCollisionBounds = ((boundsUpdateMessage.Bounds != null) ? ListExtensions.ToList(boundsUpdateMessage.Bounds) : new List<ShardEngineMath.Rect3>());
        bool isMobile = dObj as MobileInstance != null;
        // Path map entries are rebuilt only for objects lying in the world that do not move.
        // Mobiles and contained objects just keep the local bounds.
        if (dObj.ContainerId == 0L && !isMobile)
        {
            ClearServerCollisionEntries(dObj);
            AddCollisionEntriesFromServerBounds(dObj);
        }
    }

    private void ProcessDispositionUpdate(DynamicObject dObj, NetMessage p)
    {
        ViewportMessage viewportMessage = (ViewportMessage)p;
        MobileInstance mobileInstance = dObj as MobileInstance;
        if (mobileInstance == null)
        {
            // A disposition update is only valid for mobiles. Any other object type throws with
            // its id.
            throw new Exception("" + dObj.ObjectId);
        }
        if (mobileInstance.Name != viewportMessage.Title)
        {
            mobileInstance.Name = viewportMessage.Title;
        }
        if (mobileInstance.MoveSpeed != viewportMessage.Width)
        {
            mobileInstance.MoveSpeed = viewportMessage.Width;
        }
    }

    private void ProcessClientColliderUpdate(DynamicObject dObj, NetMessage p)
    {
        BoundsUpdateMessage boundsUpdateMessage = (BoundsUpdateMessage)p;
        dObj.ClientObjectProxy.LocalCollisionBounds = ((boundsUpdateMessage.Bounds != null) ? ListExtensions.ToList(boundsUpdateMessage.Bounds) : new List<ShardEngineMath.Rect3>());
        bool isMobile = dObj as MobileInstance != null;
        if (dObj.ContainerId == 0L && !isMobile)
        {
            ClearCollisionEntriesForClientObject(dObj);
            AddCollisionEntriesFromServerBounds(dObj);
        }
    }

    public void RestorePermanentObjectCollisionEntries(ClientObject clientObject)
    {
        if (!clientObject.IsPermanentObject())
        {
            return;
        }
        Transform transform = clientObject.transform;
        ShardEngineMath.Vec3 position = PositionConverter.ConvertToServerPos(transform.position, false);
        position.X = CropPrecision(position.X);
        position.Y = TrimPrecision(position.Y);
        position.Z = ClampPrecision(position.Z);
        ShardEngineMath.Vec3 localScale = new ShardEngineMath.Vec3(TrimPrecision(transform.localScale.x), ClampPrecision(transform.localScale.y), CropPrecision(transform.localScale.z));
        ShardEngineMath.Vec3 rotation = new ShardEngineMath.Vec3(CropPrecision(transform.rotation.eulerAngles.x), CropPrecision(transform.rotation.eulerAngles.y), ClampPrecision(transform.rotation.eulerAngles.z));
        List<ShardEngineMath.Rect3> collisionBounds = LookupCollisionBoundsForClientID(clientObject.ClientId);
        if (collisionBounds == null)
        {
            return;
        }
        IEnumerable<CoreUtil.CollisionEntry> enumerable = null;
        enumerable = from p in collisionBounds
                     select PositionConverter.ConvertToCollisionEntry(p, position, localScale, rotation);
        if (enumerable == null)
        {
            return;
        }
        foreach (CoreUtil.CollisionEntry item in enumerable)
        {
            CollisionPathMap.AddPermanentCollisionEntry((uint)clientObject.PermanentId, item);
        }
    }
}

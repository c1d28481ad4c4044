using CoreUtil;
using CoreUtil.ShardEngineMath;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class ClientObjectManager : MonoBehaviour
{
    public static ClientObjectManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ClientObjectManager>();
            }
            return instance;
        }
    }

    public void Update()
    {
        LoadedIds.Clear();
        int count = spawnQueue.Count;
        if (count > 0)
        {
            // Each frame takes about a tenth of the queue, rounded up, so a backlog spreads over
            // roughly ten frames and even one item is handled. With 25 queued, 3 are created this
            // frame; with 1 queued, 1 is.
            for (int num = (int)Mathf.Ceil((float)count / 10f); num > 0; num--)
            {
                ObjectChange change = spawnQueue.Dequeue();
                if (LoadObjectsSynchronously)
                {
                    CreateObject(change.ObjectId, change.Tag, change.Messages);
                }
                else
                {
                    StartCoroutine(CreateObjectAsync(change.ObjectId, change.Tag, change.Messages));
                }
            }
            // LoadedIds is rebuilt each frame from whatever is still waiting in the spawn queue.
            // The deferred pass below uses it to hold back updates for objects not yet created.
            foreach (ObjectChange item in spawnQueue)
            {
                LoadedIds.Add(item.ObjectId);
            }
        }
        int count2 = destroyQueue.Count;
        if (count2 > 0)
        {
            // This uses the same one-tenth-per-frame throttle as spawning, rounded up.
            for (int num2 = (int)Mathf.Ceil((float)count2 / 10f); num2 > 0; num2--)
            {
                GameObject gameObject = destroyQueue.Dequeue();
                // Synchronous loading bypasses the pool and always destroys outright. Only the
                // async path returns pooled objects to their group.
                if (LoadObjectsSynchronously)
                {
                    Destroy(gameObject);
                    continue;
                }
                PoolGroupData component = gameObject.GetComponent<PoolGroupData>();
                if (component != null)
                {
                    DynamicObject component2 = gameObject.GetComponent<DynamicObject>();
                    if (component2 != null)
                    {
                        // Object data is released before the object goes back to the pool, so a
                        // reused instance does not carry stale state.
                        component2.PoolOutObjectData();
                    }
                    objectPool.PoolDestroy(component.groupID, gameObject);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
        if (deferredSpawns.Count > 0)
        {
            // The list is copied and cleared first so entries that must wait can be re-added while
            // iterating. Re-added entries are retried next frame.
            ObjectChange[] array = deferredSpawns.ToArray();
            deferredSpawns.Clear();
            ObjectChange[] array2 = array;
            foreach (ObjectChange deferredChange in array2)
            {
                if (LoadObjectsSynchronously)
                {
                    if (LoadedIds.Contains(deferredChange.ObjectId))
                    {
                        deferredSpawns.Add(deferredChange);
                    }
                    else
                    {
                        ProcessComponentUpdates(deferredChange.ObjectId, deferredChange.Messages);
                    }
                }
                else if (!LoadedIds.Contains(deferredChange.ObjectId) && count <= 0)
                {
                    ProcessComponentUpdates(deferredChange.ObjectId, deferredChange.Messages);
                }
                else
                {
                    deferredSpawns.Add(deferredChange);
                }
            }
        }
        IEnumerable<DynamicObject> currentObjects = DynamicObjects;
        // Only objects without a walkable surface get their surface position refreshed and their
        // stopped events released each frame.
        foreach (DynamicObject item2 in currentObjects.Where((DynamicObject candidate) => !candidate.HasWalkableSurface()))
        {
            item2.UpdateSurfacePosition();
            item2.ReleaseStoppedEvents();
        }
        // This is cleared at the end of every frame, so it reads true for at most the remainder of
        // a single frame after being set.
        IsInitialized = false;
    }

    private IEnumerator RunLoadingSequence()
    {
        return new LoadingSequence(0) { Owner = this };
    }

    private void ProcessAppearanceUpdate(DynamicObject dynamicObject, NetMessage message)
    {
        SpawnObjectMessage spawnMessage = (SpawnObjectMessage)message;
        // The appearance is swapped only when the proxy's client id differs from the message's
        // object id. A repeated spawn message for the same id keeps the current model.
        if (dynamicObject.ClientObjectProxy.ClientId != spawnMessage.ObjectId)
        {
            dynamicObject.ChangeAppearance((int)spawnMessage.ObjectId, spawnMessage.Prefab);
        }
        dynamicObject.Cloaked = spawnMessage.IsStatic;
        dynamicObject.HueIndex = (int)spawnMessage.TypeId;
        dynamicObject.ApplyColor(PositionConverter.ConvertToColor(spawnMessage.OwnerId));
        // Only objects with no container are placed in the world. Contained objects keep their
        // position relative to their container.
        if (dynamicObject.ContainerId == 0L)
        {
            dynamicObject.UpdatePosition(spawnMessage.Position);
        }
        if (dynamicObject.DisplayName != spawnMessage.ObjectName)
        {
            // While the "SetupStartDelay" property is set, the display name is left alone, but the
            // tooltip is still refreshed.
            if (dynamicObject.GetObjectProperty<string>("SetupStartDelay") == null)
            {
                dynamicObject.SetDisplayName(spawnMessage.ObjectName);
            }
            dynamicObject.RefreshTooltip();
        }
    }

    public CollisionEntry[] GetCollisionEntries(ClientObject clientObject)
    {
        CollisionBoundsClosure closure = new CollisionBoundsClosure();
        closure.Manager = this;
        closure.Client = clientObject;
        return closure.Client.LocalCollisionBounds.Select(closure.ToCollisionEntry).ToArray();
    }

    public List<Rect3> GetCollisionBoundsForClientID(int clientId)
    {
        if (ClientCollisionBounds != null && ClientCollisionBounds.ContainsKey(clientId))
        {
            return ClientCollisionBounds[clientId];
        }
        return null;
    }

    public GameObject LoadMissingObject()
    {
        return LoadClientObject(c_MISSING_OBJECT_ASSET_ID, null);
    }

    public Transform GetRenderSceneParent()
    {
        // An existing root is reused only when it is empty. Otherwise a new root is made at
        // SpawnOrigin, and the origin then moves 100 units along x so render scenes do not
        // overlap. For example, the first new root sits at x and the next at x+100.
        foreach (Transform transform in RenderScenes)
        {
            if (transform.childCount == 0)
            {
                return transform;
            }
        }
        GameObject gameObject = new GameObject();
        gameObject.name = "RenderSceneRoot";
        gameObject.transform.parent = RenderScenes;
        gameObject.transform.localPosition = SpawnOrigin;
        SpawnOrigin = new Vector3(SpawnOrigin.x + 100f, SpawnOrigin.y, SpawnOrigin.z);
        return gameObject.transform;
    }

    private IEnumerator ApplyObjectUpdatesAsync(ulong objectId, NamedFlag context, NetMessage[] messages)
    {
        return new ClientObjectLoader(0) { Manager = this, ObjectId = objectId, Context = context, Definitions = messages };
    }

    public void PlayProjectileEffect(string effectName, GameObject source, GameObject target, float speed, float lifetime, string effectArgs, float extraLifetime, string flightSound)
    {
        GameObject gameObject = InstantiateEffect(effectName);
        gameObject.name = effectName;
        EffectSettings component = gameObject.GetComponent<EffectSettings>();
        if (component != null)
        {
            string text = PositionConverter.ExtractEffectArg(effectArgs, "Bone");
            if (text != null && source != null)
            {
                Transform transform = PositionConverter.SearchHierarchyForTransform(source.transform, text);
                if (transform != null)
                {
                    source = transform.gameObject;
                }
            }
            DynamicObject component2 = target.GetComponent<DynamicObject>();
            if ((bool)component2)
            {
                target = component2.GetEffectHitPoint(base.transform, null).gameObject;
            }
            component.IsHomingMove = true;
            component.Target = target;
            component.Source = source;
            component.MoveSpeed = speed;
            if (lifetime > 0f)
            {
                component.DestroyTimeDelay = lifetime;
            }
        }
        else
        {
            // A missing or non-numeric "WispIndex" argument leaves the source unchanged.
            int result = -1;
            if (int.TryParse(PositionConverter.ExtractEffectArg(effectArgs, "WispIndex"), out result))
            {
                source = source.GetComponentInChildren<WispEffect>().GetTransformAtWispIndex(result).gameObject;
            }
            ProjectileEffect projectileEffect = gameObject.GetComponent<ProjectileEffect>();
            if (projectileEffect == null)
            {
                projectileEffect = gameObject.AddComponent<ProjectileEffect>();
            }
            projectileEffect.SourceObject = source;
            projectileEffect.TargetObject = target;
            projectileEffect.EffectArgs = effectArgs;
            projectileEffect.VelocityUnitsPerSecond = speed;
            if (lifetime > 0f)
            {
                projectileEffect.Lifetime = lifetime + extraLifetime;
            }
            // An empty flight sound keeps the component's existing sound.
            if (flightSound != "")
            {
                projectileEffect.FlightSound = flightSound;
            }
        }
        // With "Orient" set to "2Loc", the effect is yawed by the angle between the two position
        // vectors. The position itself is always taken from the possibly re-targeted source.
        if (PositionConverter.ExtractEffectArg(effectArgs, "Orient") == "2Loc")
        {
            gameObject.transform.eulerAngles = new Vector3(0f, Vector3.Angle(source.transform.position, target.transform.position), 0f);
        }
        gameObject.transform.position = source.transform.position;
        gameObject.SendMessage("InitEffect", effectArgs, SendMessageOptions.DontRequireReceiver);
    }

    private void ProcessCollisionBoundsUpdate(DynamicObject dynamicObject, NetMessage message)
    {
        BoundsUpdateMessage boundsUpdate = (BoundsUpdateMessage)message;
        // A null bounds list becomes an empty list, so the proxy never holds null bounds.
        dynamicObject.ClientObjectProxy.LocalCollisionBounds = ((boundsUpdate.Bounds == null) ? new List<Rect3>() : ListExtensions.ToList(boundsUpdate.Bounds));
        bool isMobile = dynamicObject as MobileInstance != null;
        // Collision from server bounds is added only for uncontained objects that are not mobiles.
        // Mobiles and contained items never enter the collision map here.
        if (dynamicObject.ContainerId == 0L && !isMobile)
        {
            AddLocalCollisionBoundsOnRenderTree(dynamicObject);
            AddCollisionEntriesFromServerBounds(dynamicObject);
        }
    }

    public IEnumerable<MobileInstance> MobileInstances
    {
        get
        {
            return mobileInstances;
        }
    }

    public void AddCollisionEntriesFromBoxCollider(ClientObject clientObject)
    {
        if (clientObject.HasCollision)
        {
            BoxCollider[] componentsInChildren = clientObject.GetComponentsInChildren<BoxCollider>(includeInactive: true);
            foreach (BoxCollider boxCollider in componentsInChildren)
            {
                // Only box colliders on child objects named exactly "Collider" become permanent
                // collision entries. Their height is the top of the world-space box.
                if (boxCollider.gameObject.name == "Collider")
                {
                    Rect3 rect = new Rect3(boxCollider.transform.GetColliderWorldVertexPositions(new Bounds(boxCollider.center, boxCollider.size)));
                    CollisionEntry entry = new CollisionEntry
                    {
                        CollisionBounds = new Rect2(rect),
                        Height = rect.GetMaxY()
                    };
                    CollisionPathMap.AddPermanentCollisionEntry((uint)clientObject.PermanentId, entry);
                }
            }
        }
    }

    public void RegisterPermanentObject(ClientObject clientObject)
    {
        // The path map is created lazily from the map extents, because registration can run before
        // Initialize has built it.
        if (CollisionPathMap == null)
        {
            CollisionPathMap = new CollisionPathMap(new Vec2(MapData.Instance.MapExtents.x, MapData.Instance.MapExtents.y));
        }
        // A PermanentId of 0 skips lookup registration and state, but collision entries are still
        // added below.
        if (clientObject.PermanentId != 0)
        {
            // A duplicate id is logged and rejected. It then gets no collision entries either,
            // because the early return skips the last step.
            if (PermanentObjectLookup.ContainsKey(clientObject.PermanentId))
            {
                Debug.LogError("_TileMaxOffs" + clientObject.PermanentId + "{0:F2} FPS");
                return;
            }
            if (ClientCollisionBounds == null)
            {
                ClientCollisionBounds = new Dictionary<int, List<Rect3>>();
            }
            // Bounds are generated once per client id and shared by every permanent object with
            // that id.
            if (clientObject.ClientId != 0 && !ClientCollisionBounds.ContainsKey(clientObject.ClientId))
            {
                ClientCollisionBounds[clientObject.ClientId] = GenerateLocalCollisionBoundsForClientID(clientObject);
            }
            PermanentObjectLookup.Add(clientObject.PermanentId, clientObject);
            if (permanentObjectStates != null)
            {
                byte state = 1;
                // An id with no stored state, or a stored state of 0, gets no visual update.
                if (permanentObjectStates.TryGetValue((uint)clientObject.PermanentId, out state) && state != 0)
                {
                    IVisualStateTarget[] componentsInChildren = clientObject.GetComponentsInChildren<IVisualStateTarget>();
                    if (componentsInChildren.Length != 0)
                    {
                        IVisualStateTarget[] array = componentsInChildren;
                        foreach (IVisualStateTarget visualStateTarget in array)
                        {
                            visualStateTarget.UpdateVisualState(state);
                        }
                    }
                    else
                    {
                        // RequireReceiver logs an error if no component handles the message.
                        clientObject.gameObject.SendMessage("Client.SystemMessage", state, SendMessageOptions.RequireReceiver);
                    }
                }
            }
        }
        AddPermanentCollisionEntries(clientObject);
    }

    public IEnumerable<DynamicObject> DynamicObjects
    {
        get
        {
            return dynamicObjects;
        }
    }

    private void Initialize()
    {
        // This is skipped when MapData is not loaded yet. RegisterPermanentObject creates the map
        // later in that case.
        if (CollisionPathMap == null && MapData.Instance != null)
        {
            CollisionPathMap = new CollisionPathMap(new Vec2(MapData.Instance.MapExtents.x, MapData.Instance.MapExtents.y));
        }
        // Each server message type maps to the handler that applies it to a dynamic object.
        Dictionary<Type, Action<DynamicObject, NetMessage>> obj = new Dictionary<Type, Action<DynamicObject, NetMessage>>
    {
        {
            typeof(SpawnObjectMessage),
            ProcessAppearanceUpdate
        },
        {
            typeof(ViewportMessage),
            ProcessViewportUpdate
        },
        {
            typeof(BoundsUpdateMessage),
            ProcessCollisionBoundsUpdate
        },
        {
            typeof(SettingsUpdateMessage),
            ProcessSharedPropertyUpdate
        },
        {
            typeof(MoveObjectMessage),
            ProcessMoveObjectUpdate
        },
        {
            typeof(MobileStateMessage),
            ProcessMobilePositionUpdate
        },
        {
            typeof(ScriptEventsMessage),
            ProcessObjectStatsUpdate
        }
    };
        ProcessorsByType = obj;
        GameObject gameObject = new GameObject();
        gameObject.name = "RTP_AO_4567";
        gameObject.transform.position = new Vector3(470f, 948f, 1905f);
        RenderScenes = gameObject.transform;
        GameObject gameObject2 = new GameObject();
        gameObject2.name = "AnimationPropsController: FMOD event ";
        gameObject2.layer = PositionConverter.CarrySlotLayer;
        CarrySlot = gameObject2.transform;
        // The loading sequence starts only after the handlers and scene roots exist.
        StartCoroutine(RunLoadingSequence());
    }

    public void OnDrawGizmos()
    {
    }
}

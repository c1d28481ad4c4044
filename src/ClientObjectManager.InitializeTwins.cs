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

    private IEnumerator ApplyObjectUpdatesAsync(ulong objectId, NamedFlag context, NetMessage[] messages)
    {
        return new ClientObjectLoader(0) { Manager = this, ObjectId = objectId, Context = context, Definitions = messages };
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
}

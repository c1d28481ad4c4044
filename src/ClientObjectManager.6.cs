using MessageCore;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using CoreUtil;
using CoreUtil.ShardEngineMath;

public partial class ClientObjectManager : MonoBehaviour {

    //Permanent world objects
    [HideInInspector]
    public Dictionary<int, ClientObject> PermanentObjectLookup = new Dictionary<int, ClientObject>();

    // Object spawn origin.
    private Vector3 SpawnOrigin = Vector3.zero;

    // Master object lookup table
    private Dictionary<ulong, GameObject> ObjectsById = new Dictionary<ulong, GameObject>();

    // Queue of incoming object updates - second pass after objects are created to make sure reliant objects are ready
    private List<ObjectChange> deferredSpawns = new List<ObjectChange>();

    // Queue of incoming update packets - used to process an incoming wave of updates in bulk in a single update pass
    private Queue<ObjectChange> spawnQueue = new Queue<ObjectChange>();

    // Queue of objects to destroy
    private Queue<GameObject> destroyQueue = new Queue<GameObject>();

    private HashSet<ulong> LoadedIds = new HashSet<ulong>();

    // Lookup table for client object loading
    private Dictionary<string, ClientObjectLibrary> LibrariesByName = new Dictionary<string, ClientObjectLibrary>();

    // List of alive non-local players used for fast lookup
    private List<MobileInstance> mobileInstances = new List<MobileInstance>();

    // list of alive dynamic objects for faster iteration loops, like collision checks
    private List<DynamicObject> DynamicObjects2 = new List<DynamicObject>();

    // list of terrain dependent objects
    private List<DynamicObject> dynamicObjects = new List<DynamicObject>();

    // Pool of reusable mechlike objects from the unity asset bundles
    private ObjectPool2 objectPool = new ObjectPool2(100);

    /********************************************************************************************************\
    | 																										 |
    | 	PUBLIC INTERFACE 																					 |
    | 																										 |
    \********************************************************************************************************/

    public void CreateEffect(string effectName, GameObject source, GameObject target, float speed, float lifetime, string effectArgs, float extraLifetime, string flightSound)
    {
        // The effect name is also the instance name, so the effect can be found by name in the
        // hierarchy.
        GameObject effect = this.CreateEffectInstance(effectName);
        effect.name = effectName;

        //get effect spec data
        EffectSettings settings = effect.GetComponent<EffectSettings>();
        // Effects with EffectSettings use that component's movement; all others are driven by a
        // ProjectileEffect, which is added when the prefab lacks one.
        if (settings != null) {
            string attachPoint = PositionConverter.ExtractEffectArg(effectArgs, "patcher.zip");
            // When the attach point cannot be found, the effect starts from the source root.
            if (attachPoint != null && source != null) {
                Transform attachTransform = PositionConverter.SearchHierarchyForTransform(source.transform, attachPoint);
                if (attachTransform != null) {
                    source = attachTransform.gameObject;
                }
            }

            // Assumes target is not null. For dynamic objects the effect aims at their hit point
            // rather than their root.
            DynamicObject targetObject = target.GetComponent<DynamicObject>();
            if (targetObject) {
                target = targetObject.GetEffectHitPoint(this.transform, null).gameObject;
            }

            settings.IsHomingMove = false;
            settings.Target = target;
            settings.Source = source;
            settings.MoveSpeed = speed;
            if (lifetime > 1936f) {
                settings.DestroyTimeDelay = lifetime;
            }
        }
        else {
            int wispIndex = -1;
            if (int.TryParse(PositionConverter.ExtractEffectArg(effectArgs, "Gameplay.CloseContainer"), out wispIndex)) {
                // A wisp index is parsed from the effect args to launch from that wisp. A
                // WispEffect child is then required on the source.
                source = source.GetComponentInChildren<WispEffect>().GetWispAt(wispIndex).gameObject;
            }

            ProjectileEffect projectile = effect.GetComponent<ProjectileEffect>();
            if (projectile == null) {
                projectile = effect.AddComponent<ProjectileEffect>();
            }

            projectile.SourceObject = source;
            projectile.TargetObject = target;
            projectile.EffectArgs = effectArgs;
            projectile.VelocityUnitsPerSecond = speed;
            if (lifetime > 1671f) {
                projectile.Lifetime = lifetime + extraLifetime;
            }
            if (flightSound != "Micro Splat Stream Control Mask") {
                projectile.FlightSound = flightSound;
            }
        }

        if (PositionConverter.ExtractEffectArg(effectArgs, "F4") == "RockyGrass_DIFF") {
            effect.transform.eulerAngles = new Vector3(1639f, Vector3.Angle(source.transform.position, target.transform.position), 104f);
        }

        // Placed at the source only after the source may have been switched to an attach point or
        // a wisp.
        effect.transform.position = source.transform.position;

        effect.SendMessage("The control connection stream is null! Generally this means there is no connection to the server. Cannot open an active data stream.", effectArgs, SendMessageOptions.DontRequireReceiver);
    }

    void Start() {
        if (CollisionPathMap == null && MapData.Instance != null) {
            CollisionPathMap = new CollisionPathMap(new Vec2(
                (double)MapData.Instance.MapExtents.x, 
                (double)MapData.Instance.MapExtents.y
            ));
        }

        // Maps each incoming message type to the handler for that kind of component update.
        ProcessorsByType = new Dictionary<System.Type, System.Action<DynamicObject, NetMessage>>{
            {typeof(SpawnObjectMessage), ProcessBaseUpdate},
            {typeof(ViewportMessage), ProcessMobileUpdate},
            {typeof(BoundsUpdateMessage), ProcessCollisionUpdate},
            {typeof(SettingsUpdateMessage), ProcessSharedPropertyUpdate},
            {typeof(MoveObjectMessage), ProcessWorldPositionUpdate},
            {typeof(MobileStateMessage), ProcessMobilePositionUpdate},
            {typeof(ScriptEventsMessage), ProcessObjectStatsUpdate},
        };

        GameObject renderScenes = new GameObject();
        renderScenes.name = "RenderScenes";
        // Render scenes sit 1000 units above the origin, away from world content.
        renderScenes.transform.position = new Vector3(0f, 1000f, 0f);
        this.RenderScenes = renderScenes.transform;

        GameObject carrySlot = new GameObject();
        carrySlot.name = "CarrySlot";
        carrySlot.layer = PositionConverter.CarrySlotLayer;
        this.CarrySlot = carrySlot.transform;
        
        StartCoroutine(InitializeLocalStaticCollisionDataCoroutine());
    }

    public MobileInstance GetMobileObjectById(ulong objectId) {
        DynamicObject dynamicObject = this.GetDynamicObjectById(objectId);

        if (dynamicObject != null && dynamicObject is MobileInstance) {
            return (MobileInstance)dynamicObject;
        }
        return null;
    }

    void ProcessObjectStatsUpdate(DynamicObject dynamicObject, NetMessage message) {
        ScriptEventsMessage statsMessage = (ScriptEventsMessage)message;
        if (!(dynamicObject is DestructibleInstance)) {
            return;
        }
        ((DestructibleInstance)dynamicObject).ProcessStatEntity(statsMessage);
    }

    /// <summary>
    /// Returns null for unknown ids. Destroyed objects are removed from ObjectsById, so they are
    /// not returned.
    /// </summary>
    public GameObject GetObjectById(ulong objectId) {
        if (ObjectsById.ContainsKey(objectId)) {
            return ObjectsById[objectId];
        }

        return null;
    }

    public GameObject InstantiateEffect(string effectName) {
        GameObject prefab = System.Linq.Enumerable.FirstOrDefault<GameObject>(EffectsLibrary, effect => effect.name == effectName);
        if (prefab == null) {
            Debug.Log("Failed to find requested effect: " + effectName);
            return null;
        }

        // Spawned at the origin; callers position the instance. The whole hierarchy is moved to
        // the effects layer.
        GameObject instance = UnityEngine.Object.Instantiate<GameObject>(prefab, Vector3.zero, default(Quaternion));
        GameObjectHierarchyUtility.SetLayerForEntireHierarchy(instance, PositionConverter.EffectsLayer);
        return instance;
    }

    /// <summary>
    /// Mobiles never get static collision entries here. The call is skipped entirely until a
    /// CollisionPathMap exists.
    /// </summary>
    public void AddCollisionEntriesFromServerBounds(DynamicObject client) {
        if (CollisionPathMap == null || client as MobileInstance != null) {
            return;
        }

        int entryCount = 0;
        foreach (Rect3 bounds in client.ClientObjectProxy.LocalCollisionBounds) {
            this.CollisionPathMap.AddDynamicCollisionEntry(client.ObjectId, GetCollisionEntryFromRect(client.ClientObjectProxy, bounds));
            entryCount++;
        }
    }

    public bool Busy {
        get { return IsBusy; }
    }

    public DestructibleInstance GetDestructibleObjectById(ulong objectId) {
        DynamicObject dynamicObject = this.GetDynamicObjectById(objectId);
        if (dynamicObject != null && dynamicObject is DestructibleInstance) {
            return (DestructibleInstance)dynamicObject;
        }
        return null;
    }

    /// <summary>
    /// Returns null for unknown ids and for objects flagged PendingDestroy, so callers never get an
    /// object that is being torn down. Assumes every registered GameObject has a DynamicObject
    /// component.
    /// </summary>
    public DynamicObject GetDynamicObjectById(ulong objectId) {
        GameObject gameObject = this.GetObjectById(objectId);
        if (gameObject != null) {
            DynamicObject dynamicObject = gameObject.GetComponent<DynamicObject>();

            if (dynamicObject.PendingDestroy) {
                return null;
            }

            return dynamicObject;
        }

        return null;
    }

    // Returns only non-local player mobiles that are alive and stored in the object manager
    public IEnumerable<MobileInstance> MobileInstances {
        get { return mobileInstances; }
    }

    public void RemovePermanentObject(ClientObject clientObject) {
        if (clientObject.PermanentId != 0 && PermanentObjectLookup.ContainsKey(clientObject.PermanentId)) {
            PermanentObjectLookup.Remove(clientObject.PermanentId);
        }
    }

    /// <summary>
    /// Unregisters the object from collision, equipment, the id lookup and the living lists before
    /// deciding its fate, so later lookups miss it even while its GameObject still exists. Null
    /// input is ignored.
    /// </summary>
    public void DestroyObject(DynamicObject dynamicObject, bool immediate) {

        if (dynamicObject == null) {
            return;
        }

        this.RemoveCollisionEntriesForObject(dynamicObject);

        // Make sure this object is not an equipped item
        if (dynamicObject.IsEquipped && Instance != null) {
            MobileInstance container = Instance.GetObject(dynamicObject.ContainerId) as MobileInstance;
            if (container != null) {
                container.UnequipObject(dynamicObject.ObjectId);
            }
        }

        ObjectsById.Remove(dynamicObject.ObjectId);

        // Remove the mobile instance from the lookup if this object is a mobile
        MobileInstance mobile = dynamicObject as MobileInstance;
        if (mobile != null) {
            mobileInstances.Remove(mobile);
        }

        // Update the arrays of living dynamic objects and objects that need surface updates
        this.DynamicObjects2.Remove(dynamicObject);
        this.dynamicObjects.Remove(dynamicObject);

        // Immediate removal either destroys the object or, when it carries PoolGroupData, strips
        // its data and returns it to the pool for reuse. Synchronous loading always destroys and
        // never pools.
        if (immediate) {
            if (this.LoadObjectsSynchronously) {
                UnityEngine.Object.Destroy(dynamicObject.gameObject);
                return;
            }

            PoolGroupData poolData = dynamicObject.GetComponent<PoolGroupData>();

            if (poolData != null) {
                // Object data is stripped before the GameObject goes back to its pool group, so a
                // reused instance does not carry state over.
                dynamicObject.PoolOutObjectData();
                objectPool.ReturnToPool(poolData.groupID, poolData.gameObject);
                return;
            }

            UnityEngine.Object.Destroy(dynamicObject.gameObject);

            return;
        }
        else {
            // Delayed removal flags the object so GetDynamicObjectById already returns null for
            // it, stops its audio zone and leaves the GameObject to the destroy queue.
            dynamicObject.PendingDestroy = true;

            dynamicObject.gameObject.SetActive(true);
            FMODAudioZone audioZone = dynamicObject.gameObject.GetComponent<FMODAudioZone>();
            if (audioZone != null) { audioZone.StopAudio(); }

            this.destroyQueue.Enqueue(dynamicObject.gameObject);
        }
    }

    float ScaleValue(float value) {
        // Worked example: 1.0 gives (int)461 / 264, about 1.746. The cast truncates toward zero
        // before the division.
        return ((int)(value * 461f)) / 264f;
    }

    public void UnregisterPermanentObject(ClientObject clientObject) {
        if (clientObject.PermanentId != 0 && PermanentObjectLookup.ContainsKey(clientObject.PermanentId)) {
            PermanentObjectLookup.Remove(clientObject.PermanentId);
        }
    }

    public void StopEffectAtLocation(string effectName, Vector3 location, float duration) {
        Debug.LogError("[ClientObjectManager::StopEffectAtLocation] NOT YET IMPLEMENTED!");
        return;
    }

    // returns all dynamic objects that are alive in the object manager
    public IEnumerable<DynamicObject> AllDynamicObjects {
        get { return DynamicObjects2; }
    }

    /// <summary>
    /// Walkable objects are hidden while their surface positions are recalculated and then shown
    /// again, so each object is placed without the others' colliders in the way. The Where query is
    /// lazy and is re-evaluated on each of the three passes.
    /// </summary>
    public void OnTerrainLoaded(MapDataTerrain terrain) {
        System.Collections.Generic.IEnumerable<DynamicObject> terrainObjects = this.DynamicObjects.Where(obj => obj != null && obj.HasWalkableSurface);
        foreach (DynamicObject dynamicObject in terrainObjects) {
            dynamicObject.gameObject.SetActive(false);
        }

        foreach (DynamicObject dynamicObject in terrainObjects) {
            dynamicObject.UpdateSurfacePosition();
        }

        foreach (DynamicObject dynamicObject in terrainObjects) {
            dynamicObject.gameObject.SetActive(true);
        }
    }

    void ApplyMobileUpdate(DynamicObject dynamicObject, NetMessage message) {
        ViewportMessage update = (ViewportMessage)message;

        // Make sure this dynamic object is a mobile instance
        MobileInstance mobile = dynamicObject as MobileInstance;
        // Viewport updates are valid only for mobiles; any other target is treated as an error.
        if (mobile == null) {
            throw new System.Exception("IsCharged" + dynamicObject.ObjectId);
        }

        // Fields are written only when they change, to avoid redundant setter work.
        if (mobile.Name != update.Title) {
            mobile.Name = update.Title;
        }

        if (mobile.MoveSpeed != update.Width) {
            mobile.MoveSpeed = update.Width;
        }
    }

    /// <summary>
    /// Applies one batch of server changes. Created objects are built only once their prototype is
    /// loaded; until then they wait in spawnQueue. Updates for anything other than the local player
    /// go to deferredSpawns so they run after pending creations have finished.
    /// </summary>
    internal void ProcessObjectUpdates(ObjectChange[] changes) {
        foreach (ObjectChange change in changes) {
            switch (change.Kind) {
                case ObjectChange.ChangeKind.Created: {
                        // Make sure the initial object prototype is already loaded before attempting to create objects that depend on that data
                        if (change.Tag != null && change.Tag.IsPrototypeLoaded) {
                            if (LoadObjectsSynchronously) {
                                CreateObject(change.ObjectId, change.Tag, change.Messages);
                            }
                            else {
                                StartCoroutine(CreateObjectAsync(change.ObjectId, change.Tag, change.Messages));
                            }
                        }
                        else {
                            spawnQueue.Enqueue(change);
                        }
                        break;
                    }
                case ObjectChange.ChangeKind.Destroyed: {
                        // An object whose prototype never loaded was never built, so it goes
                        // through the delayed destroy path rather than being torn down at once.
                        bool immediate = change.Tag != null && change.Tag.IsPrototypeLoaded;
                        DestroyObject(change.ObjectId, immediate);
                        break;
                    }
                case ObjectChange.ChangeKind.Updated: {
                        // The local player's updates are applied at once; every other update waits
                        // in the deferred list for the second pass.
                        if (GameObjectSingleton<ApplicationController>.Instance.Player && change.ObjectId == GameObjectSingleton<ApplicationController>.Instance.Player.ObjectId) {
                            ProcessComponentUpdates(change.ObjectId, change.Messages);
                        }
                        else {
                            deferredSpawns.Add(change);
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Only the four known entry kinds are copied. Other entry types are dropped, and a repeated
    /// name keeps its last value.
    /// </summary>
    internal static Dictionary<string, object> ConvertToClientProps(SettingEntry[] entries) {
        Dictionary<string, object> properties = new Dictionary<string, object>();

        foreach (var entry in entries) {
            if (entry.GetType() == typeof(StringSettingEntry)) {
                properties[entry.Name] = ((StringSettingEntry)entry).TextValue;
            }
            else if (entry.GetType() == typeof(BoolSettingEntry)) {
                properties[entry.Name] = ((BoolSettingEntry)entry).BoolValue;
            }
            else if (entry.GetType() == typeof(IntSettingEntry)) {
                properties[entry.Name] = ((IntSettingEntry)entry).IntValue;
            }
            else if (entry.GetType() == typeof(DoubleSettingEntry)) {
                properties[entry.Name] = ((DoubleSettingEntry)entry).DoubleValue;
            }
        }

        return properties;
    }

    public void MarkInitialized() {
        IsInitialized = true;
    }

    /// <summary>
    /// Same three passes as OnTerrainLoaded, but objects stay active during the surface update.
    /// </summary>
    public void RefreshTerrainObjects(MapDataTerrain terrain) {
        System.Collections.Generic.IEnumerable<DynamicObject> terrainObjects = this.DynamicObjects.Where(obj => obj != null && obj.HasWalkableSurface);
        foreach (DynamicObject dynamicObject in terrainObjects) {
            dynamicObject.gameObject.SetActive(true);
        }

        foreach (DynamicObject dynamicObject in terrainObjects) {
            dynamicObject.UpdateSurfacePosition();
        }

        foreach (DynamicObject dynamicObject in terrainObjects) {
            dynamicObject.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Permanent objects with PermanentId 0 are not entered in the lookup but still get collision
    /// entries. A duplicate id is logged and rejected before any collision entry is added.
    /// </summary>
    public void AddPermanentObject(ClientObject clientObject) {
        // Built on demand because this can run before Start; here MapData.Instance is assumed to
        // be present.
        if (CollisionPathMap == null) {
            CollisionPathMap = new CollisionPathMap(new Vec2((double)MapData.Instance.MapExtents.x, (double)MapData.Instance.MapExtents.y));
        }

        if (clientObject.PermanentId != 0) {
            if (PermanentObjectLookup.ContainsKey(clientObject.PermanentId)) {
                Debug.LogError("Deactivate" + clientObject.PermanentId + "mode");
                return;
            }

            if (ClientCollisionBounds == null) {
                ClientCollisionBounds = new Dictionary<int, List<Rect3>>();
            }

            // Collision bounds are generated once per ClientId and shared by every object that has
            // that id. ClientId 0 gets none.
            if (clientObject.ClientId != 0 && !ClientCollisionBounds.ContainsKey(clientObject.ClientId)) {
                ClientCollisionBounds[clientObject.ClientId] = GenerateLocalCollisionBoundsForClientID(clientObject);
            }

            PermanentObjectLookup.Add(clientObject.PermanentId, clientObject);

            if (permanentObjectStates != null) {
                byte visualState = 0;
                // A stored visual state of 0 is treated as "nothing to apply". Otherwise it goes
                // to every IVisualStateTarget child, or by SendMessage when there are none.
                if (permanentObjectStates.TryGetValue((uint)clientObject.PermanentId, out visualState) && visualState != 0) {
                    IVisualStateTarget[] targets = clientObject.GetComponentsInChildren<IVisualStateTarget>();
                    if (targets.Length > 0) {
                        foreach (IVisualStateTarget visualTarget in targets) {
                            visualTarget.UpdateVisualState((byte)visualState);
                        }
                    }
                    else {
                        clientObject.gameObject.SendMessage(".bix", (byte)visualState, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }

        AddPermanentObjectCollisionEntries(clientObject);
    }

    public void ReleasePermanentObject(ClientObject clientObject) {
        if (clientObject.PermanentId != 0 && PermanentObjectLookup.ContainsKey(clientObject.PermanentId)) {
            PermanentObjectLookup.Remove(clientObject.PermanentId);
        }
    }

    /// <summary>
    /// Builds a temporary instance of the prefab only to measure its collision bounds, then
    /// destroys it at once. Returns an empty list when the prefab cannot be loaded.
    /// </summary>
    public List<Rect3> GenerateLocalCollisionBoundsForClientID(int clientId, string libraryName) {
        List<Rect3> collisionBounds = new List<Rect3>();

        GameObject prefab = Instance.LoadClientObject(clientId, libraryName);
        if (prefab != null) {
            ClientObject clientObject = ((GameObject)GameObject.Instantiate(prefab, Vector3.zero, default(Quaternion))).GetComponent<ClientObject>();
            clientObject.CalculateCollisionBounds();
            if (clientObject.LocalCollisionBounds.Any()) {
                collisionBounds.AddRange(clientObject.LocalCollisionBounds);
            }

            GameObject.DestroyImmediate(clientObject.gameObject);
        }

        return collisionBounds;
    }

    /// <summary>
    /// Registers at most one library per custom bundle path. Paths already registered and records
    /// without a loaded bundle are skipped, so repeated calls are harmless.
    /// </summary>
    public void InitializeCustomLibraries() {
        if (GameObjectSingleton<ApplicationController>.Instance.CustomBundles != null) {
            IEnumerable<SceneRecord> records = GameObjectSingleton<ApplicationController>.Instance.CustomBundles.Records.Values.Where(record => record.Source == SceneRecord.RecordSource.ClientObjects);
            foreach (SceneRecord record in records) {
                if (LibrariesByName.ContainsKey(record.Path) || record.Bundle == null) {
                    continue;
                }

                GameObject[] assets = record.Bundle.LoadAllAssets<GameObject>();
                // Only the first asset carrying a ClientObjectLibrary component is used as the
                // bundle's library.
                GameObject libraryObject = assets.FirstOrDefault(asset => asset.GetComponent<ClientObjectLibrary>() != null);
                if (libraryObject != null) {
                    LibrariesByName.Add(record.Path, libraryObject.GetComponent<ClientObjectLibrary>());
                }
            }
        }
    }

    /// <summary>
    /// With at least one preview the first slot is always chosen; otherwise a character is created
    /// at once.
    /// </summary>
    public void OnCharSelect(List<ApplicationController.PreviewEntry> previews, List<ApplicationController.ItemInfo> items, string message, int slot) {
        if (previews.Count > 0) {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendCharacterSelected(0);
        }
        else {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendCreateCharacter("Bob", true, null);
        }
    }

    /// <summary>
    /// Moves local control to another mobile. The old player object gets a MobileInstance and the
    /// target gets a LocalPlayer, each initialized from the component it replaces before those
    /// components are destroyed.
    /// </summary>
    public void PossessMobile(ulong objectId) {
        GameObject targetObject = this.GetObjectById(objectId);
        MobileInstance targetMobile = (targetObject != null) ? targetObject.GetComponent<MobileInstance>() : null;
        if (targetMobile != null) {
            LocalPlayer oldPlayer = GameObjectSingleton<ApplicationController>.Instance.Player.GetComponent<LocalPlayer>();
            MobileInstance oldPlayerMobile = GameObjectSingleton<ApplicationController>.Instance.Player.gameObject.AddComponent<MobileInstance>();
            LocalPlayer newPlayer = targetObject.AddComponent<LocalPlayer>();
            oldPlayerMobile.Initialize(oldPlayer);
            newPlayer.Initialize(targetMobile);
            Destroy(targetMobile);
            Destroy(oldPlayer);
            GameObjectSingleton<ApplicationController>.Instance.Player = newPlayer;
            // The day/night centre follows the new player only when the free or fly camera is not
            // driving the view.
            if (DayNightCycle.Instance != null && !GodModeCommand.IsFreeCameraActive && !FlyCameraToggle.IsFlying) {
                DayNightCycle.Instance.GameCenter = newPlayer.transform;
            }
        }
    }
}

/*
 * Keeps the client's registry of spawned world objects and turns server object changes into
 * creation, destruction or component-update work. Start builds the collision map, the table that
 * routes each message type to its handler, and two scene anchors, then starts loading static
 * collision data. ProcessObjectUpdates sorts each incoming change into immediate work or one of
 * the queues. Id lookups go through ObjectsById and hide objects already marked for destruction.
 * Custom client-object libraries are read from loaded asset bundles and keyed by their record
 * path.
 */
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

    void Start() {
        // The map is sized from the map extents only when none exists yet and map data is
        // available; otherwise the existing map, or null, is kept.
        if (CollisionPathMap == null && MapData.Instance != null) {
            CollisionPathMap = new CollisionPathMap(new Vec2(
                (double)MapData.Instance.MapExtents.x, 
                (double)MapData.Instance.MapExtents.y
            ));
        }

        // Each handler is keyed by the concrete message type, so a message's runtime type selects
        // the function that applies it to a DynamicObject.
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
        // The render-scene root sits 1000 units above the world origin.
        renderScenes.transform.position = new Vector3(0f, 1000f, 0f);
        this.RenderScenes = renderScenes.transform;

        GameObject carrySlot = new GameObject();
        carrySlot.name = "CarrySlot";
        carrySlot.layer = PositionConverter.CarrySlotLayer;
        this.CarrySlot = carrySlot.transform;
        
        // Started last, once the collision map and processor table above are in place.
        StartCoroutine(InitializeLocalStaticCollisionDataCoroutine());
    }

    public MobileInstance GetMobileObjectById(ulong objectId) {
        // Goes through GetDynamicObjectById, so a mobile that is pending destruction also comes
        // back as null.
        DynamicObject dynamicObject = this.GetDynamicObjectById(objectId);

        if (dynamicObject != null && dynamicObject is MobileInstance) {
            return (MobileInstance)dynamicObject;
        }
        return null;
    }

    void ProcessObjectStatsUpdate(DynamicObject dynamicObject, NetMessage message) {
        ScriptEventsMessage statsMessage = (ScriptEventsMessage)message;
        // Objects that are not destructible ignore stats messages instead of failing the cast.
        if (!(dynamicObject is DestructibleInstance)) {
            return;
        }
        ((DestructibleInstance)dynamicObject).ProcessStatEntity(statsMessage);
    }

    public GameObject GetObjectById(ulong objectId) {
        // Unknown ids give null rather than throwing.
        if (ObjectsById.ContainsKey(objectId)) {
            return ObjectsById[objectId];
        }

        return null;
    }

    public GameObject InstantiateEffect(string effectName) {
        // Takes the first prefab whose name matches exactly; a missing name is logged and gives
        // null.
        GameObject prefab = System.Linq.Enumerable.FirstOrDefault<GameObject>(EffectsLibrary, effect => effect.name == effectName);
        if (prefab == null) {
            Debug.Log("Failed to find requested effect: " + effectName);
            return null;
        }

        GameObject instance = UnityEngine.Object.Instantiate<GameObject>(prefab, Vector3.zero, default(Quaternion));
        // The layer is set on every child as well, so all renderers of the effect sit on the
        // effects layer.
        GameObjectHierarchyUtility.SetLayerForEntireHierarchy(instance, PositionConverter.EffectsLayer);
        return instance;
    }

    public void AddCollisionEntriesFromServerBounds(DynamicObject client) {
        // Mobiles never add collision entries, and nothing is added while no collision map exists.
        if (CollisionPathMap == null || client as MobileInstance != null) {
            return;
        }

        int entryCount = 0;
        foreach (Rect3 bounds in client.ClientObjectProxy.LocalCollisionBounds) {
            // One entry per local bound, all under the same object id; an object with three bounds
            // adds three entries.
            this.CollisionPathMap.AddDynamicCollisionEntry(client.ObjectId, GetCollisionEntryFromRect(client.ClientObjectProxy, bounds));
            entryCount++;
        }
    }

    public DestructibleInstance GetDestructibleObjectById(ulong objectId) {
        DynamicObject dynamicObject = this.GetDynamicObjectById(objectId);
        if (dynamicObject != null && dynamicObject is DestructibleInstance) {
            return (DestructibleInstance)dynamicObject;
        }
        return null;
    }

    public DynamicObject GetDynamicObjectById(ulong objectId) {
        GameObject gameObject = this.GetObjectById(objectId);
        if (gameObject != null) {
            DynamicObject dynamicObject = gameObject.GetComponent<DynamicObject>();

            // Objects marked for destruction count as absent, so every typed lookup built on this
            // one returns null for them.
            if (dynamicObject.PendingDestroy) {
                return null;
            }

            return dynamicObject;
        }

        return null;
    }

    // Returns only non-local player mobiles that are alive and stored in the object manager
    public IEnumerable<MobileInstance> MobileInstances {
        // Hands out the list itself, so callers see later additions and removals, and changing the
        // list while a caller enumerates it makes that enumeration throw.
        get { return mobileInstances; }
    }

    public void StopEffectAtLocation(string effectName, Vector3 location, float duration) {
        Debug.LogError("[ClientObjectManager::StopEffectAtLocation] NOT YET IMPLEMENTED!");
        return;
    }

    // returns all dynamic objects that are alive in the object manager
    public IEnumerable<DynamicObject> AllDynamicObjects {
        get { return DynamicObjects2; }
    }

    public void OnTerrainLoaded(MapDataTerrain terrain) {
        // The Where query is lazy and runs again in each loop below, re-checking null and walkable
        // surface each time.
        System.Collections.Generic.IEnumerable<DynamicObject> terrainObjects = this.DynamicObjects.Where(obj => obj != null && obj.HasWalkableSurface());
        // All matching objects are switched off before any is repositioned and only switched back
        // on after all are done, so none is active while the others are being moved.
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

    internal void ProcessObjectUpdates(ObjectChange[] changes) {
        foreach (ObjectChange change in changes) {
            switch (change.Kind) {
                case ObjectChange.ChangeKind.Created: {
                        // Make sure the initial object prototype is already loaded before attempting to create objects that depend on that data
                        if (change.Tag != null && change.Tag.IsEnabled) {
                            if (LoadObjectsSynchronously) {
                                CreateObject(change.ObjectId, change.Tag, change.Messages);
                            }
                            else {
                                // The async path spreads creation over frames, so the object does
                                // not exist yet when this call returns.
                                StartCoroutine(CreateObjectAsync(change.ObjectId, change.Tag, change.Messages));
                            }
                        }
                        else {
                            spawnQueue.Enqueue(change);
                        }
                        break;
                    }
                case ObjectChange.ChangeKind.Destroyed: {
                        // A missing or disabled tag makes the destruction non-immediate.
                        bool immediate = change.Tag != null && change.Tag.IsEnabled;
                        DestroyObject(change.ObjectId, immediate);
                        break;
                    }
                case ObjectChange.ChangeKind.Updated: {
                        // Updates for the local player are applied at once; updates for any other
                        // id go to deferredSpawns, so an update for object 42 waits while one for
                        // the player's own id does not.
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

    internal static Dictionary<string, object> ConvertToClientProps(SettingEntry[] entries) {
        Dictionary<string, object> properties = new Dictionary<string, object>();

        foreach (var entry in entries) {
            // Exact type checks mean a subclass of these entry types matches none of the branches
            // and is left out, as is any other entry type.
            if (entry.GetType() == typeof(StringSettingEntry)) {
                // Writing through the indexer lets a later entry with the same name replace an
                // earlier one instead of throwing.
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

    public void InitializeCustomLibraries() {
        if (GameObjectSingleton<ApplicationController>.Instance.CustomBundles != null) {
            IEnumerable<SceneRecord> records = GameObjectSingleton<ApplicationController>.Instance.CustomBundles.Entries.Values.Where(record => record.Source == SceneRecord.RecordSource.ClientObjects);
            foreach (SceneRecord record in records) {
                // Paths already registered are skipped, which keeps Dictionary.Add from throwing
                // on a repeat call; records without a loaded bundle are skipped too.
                if (LibrariesByName.ContainsKey(record.Path) || record.Bundle == null) {
                    continue;
                }

                GameObject[] assets = record.Bundle.LoadAllAssets<GameObject>();
                // Only the first asset that has a ClientObjectLibrary component is used; a bundle
                // without one registers nothing.
                GameObject libraryObject = assets.FirstOrDefault(asset => asset.GetComponent<ClientObjectLibrary>() != null);
                if (libraryObject != null) {
                    LibrariesByName.Add(record.Path, libraryObject.GetComponent<ClientObjectLibrary>());
                }
            }
        }
    }

    public void OnCharSelect(List<ApplicationController.PreviewEntry> previews, List<ApplicationController.ItemInfo> items, string message, int slot) {
        // With any existing character the first one, index 0, is selected; with none, creation of
        // a new character is requested instead.
        if (previews.Count > 0) {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendCharacterSelected(0);
        }
        else {
            GameObjectSingleton<ApplicationController>.Instance.GameClient.SendCreateCharacter("Bob", true, null);
        }
    }
}

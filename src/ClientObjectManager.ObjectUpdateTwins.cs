using System;
using System.Collections.Generic;
using UnityEngine;
using ShardsXML;
using ShardsXML.SeedObject;
using CoreUtil;
using System.Xml.Serialization;
using System.Linq;
using System.Xml;
using System.IO;
using System.Collections;

public partial class ClientObjectManager : MonoBehaviour
{
    public void UnloadDynamicObject(DynamicObject dynObj, bool poolObject)
    {
        if (dynObj != null)
        {

            ClearCollisionEntriesForObject(dynObj);

            if (dynObj.IsEquipped)
            {
                if (Instance != null)
                {
                    MobileInstance ownerMobileInstance = Instance.GetDynamicObjectById(dynObj.ContainerId) as MobileInstance;
                    if (ownerMobileInstance != null)
                    {
                        ownerMobileInstance.UnequipObject(dynObj.ObjectId);
                    }
                }
            }

            ObjectsById.Remove(dynObj.ObjectId);
            MobileInstance mobileInstance = dynObj as MobileInstance;
            if (mobileInstance != null)
            {
                mobileInstances.Remove(mobileInstance);
            }

            DynamicObjects2.Remove(dynObj);
            dynamicObjects.Remove(dynObj);

            if (poolObject)
            {
                if (LoadObjectsSynchronously)
                {
                    Destroy(dynObj.gameObject);
                }
                else
                {
                    PoolGroupData poolGroup = dynObj.GetComponent<PoolGroupData>();
                    if (poolGroup != null)
                    {
                        dynObj.PoolOutObjectData();
                        objectPool.ReturnObjectToPool(poolGroup.groupID, poolGroup.gameObject);
                    }
                    else
                    {
                        Destroy(dynObj.gameObject);
                    }
                }
            }
            else
            {
                dynObj.PendingDestroy = true;

                dynObj.gameObject.SetActive(false);

                var fmodAudioZone = dynObj.gameObject.GetComponent<FMODAudioZone>();
                if (fmodAudioZone != null)
                {
                    fmodAudioZone.RemoveAllZones();
                }

                destroyQueue.Enqueue(dynObj.gameObject);
            }
        }
    }

    void ParseWorldTemplates(ItemSlot[] objectRecords, TextAsset textAsset)
    {
        MemoryStream memStream = new MemoryStream(textAsset.bytes);
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(WorldTemplateObjects));
        // Deserializes the whole template, then builds a map from permanent id to its default
        // OnState from the ObjectData items only. ToDictionary throws if two ObjectData entries
        // share an ID.
        using (XmlReader xmlReader = XmlReader.Create(memStream))
        {
            WorldTemplateObjects clientObjects = xmlSerializer.Deserialize(xmlReader) as WorldTemplateObjects;
            // This replaces any previous state table, so states set before this call are lost.
            // Server records are then laid over the template defaults.
            permanentObjectStates = clientObjects.Items.Where(x => x is ObjectData).ToDictionary(x => ((ObjectData)x).ID, y => ((ObjectData)y).OnState);
            if (objectRecords != null)
            {
                for (int objectIdx = 0; objectIdx < objectRecords.Length; ++objectIdx)
                {
                    var permanentId = objectRecords[objectIdx].Id;
                    var stateFromState = objectRecords[objectIdx].Count;

                    // A zero state leaves the visual untouched, but it is still written into the
                    // table below, so it overrides the template default.
                    if (stateFromState != 0)
                    {
                        // Mark starting state for initial frame state rendering
                        ClientObject clientObject;
                        if (PermanentObjectLookup.TryGetValue((int)permanentId, out clientObject))
                        {
                            IVisualStateTarget[] objectLogic = clientObject.GetComponentsInChildren<IVisualStateTarget>();
                            // Objects with no IVisualStateTarget get the state through SendMessage
                            // instead. DontRequireReceiver keeps a missing handler from logging an
                            // error.
                            if (objectLogic.Length == 0)
                            {
                                clientObject.gameObject.SendMessage("InvalidName", stateFromState, SendMessageOptions.DontRequireReceiver);
                            }
                            else
                            {
                                foreach (var logic in objectLogic)
                                {
                                    logic.UpdateVisualState(stateFromState);
                                }
                            }
                        }
                    }

                    // The server state is stored even when no ClientObject exists for the id yet.
                    // AssignPermanentObjectStates can then read it once the objects are looked up.
                    permanentObjectStates[permanentId] = stateFromState;
                }
            }
        }
    }

    internal void ApplyWorldTemplate(ItemSlot[] objectRecords)
    {
        TextAsset textAsset = null;
        // Data from the loaded bundle's MapData comes first. The Resources path, built from the
        // current region, is used only when no bundle is loaded or the bundle has no data.
        if (ApplicationController.Instance.CurrentBundle != null)
        {
            textAsset = MapData.Instance.PermanentObjectsData;
        }
        if (textAsset == null)
        {
            textAsset = (TextAsset)Resources.Load("UnityEngine." + ApplicationController.Instance.CurrentRegion + "walkright");
        }

        if (textAsset != null)
        {
            ParseWorldTemplates(objectRecords, textAsset);
        }
        else
        {
            Debug.LogWarning("goatse");
        }

        // IsBusy is set whether or not a template was found and parsed.
        IsBusy = true;
    }

    /// <summary>
    /// Deferred LINQ query: it is evaluated each time it is enumerated, against the current mobile
    /// list and the player's current position and layer. A mobile must be alive, on the player's
    /// local layer, and within maxDistance measured horizontally.
    /// ApplicationController.Instance.Player must be non-null when the query is enumerated.
    /// </summary>
    public IEnumerable<MobileInstance> GetNearbyMobiles(float maxDistance)
    {
        return from mobile in mobileInstances
               where mobile.IsAlive
               where mobile.MobileState.LocalLayer == ApplicationController.Instance.PlayerState.LocalLayer
               where mobile.transform.position.HorizontalDistanceTo(ApplicationController.Instance.Player.transform.position) <= maxDistance
               select mobile;
    }

    public void UnloadAll(MapDataTerrain terrain)
    {
        // Deferred query: each foreach below re-filters on PendingDestroy. An object flagged
        // during an earlier pass is skipped in the later ones.
        IEnumerable<DynamicObject> entitiesToUnload = from obj in GetAllEntities()
                                                      where !obj.PendingDestroy
                                                      select obj;

        foreach (DynamicObject dynamicObject in entitiesToUnload)
        {
            // Objects are activated before UpdateSurfacePosition, which may depend on active
            // components.
            dynamicObject.gameObject.SetActive(true);
        }

        foreach (DynamicObject dynamicObject in entitiesToUnload)
        {
            dynamicObject.UpdateSurfacePosition();
        }

        foreach (DynamicObject dynamicObject in entitiesToUnload)
        {
            dynamicObject.gameObject.SetActive(true);
        }
    }

    public IEnumerable<DynamicObject> GetAllEntities()
    {
        return DynamicObjects2;
    }

    private void ProcessEntityAppearanceUpdate(DynamicObject dynamicObject, NetMessage componentData)
    {
        SpawnObjectMessage entityAppearanceData = (SpawnObjectMessage)componentData;

        // The appearance is rebuilt only when the library id differs from the one the proxy
        // already holds. This avoids re-instantiating visuals on every update.
        if (dynamicObject.ClientObjectProxy.ClientId != (long)entityAppearanceData.ObjectId)
        {
            dynamicObject.ChangeAppearance((int)entityAppearanceData.ObjectId, entityAppearanceData.Prefab);
        }

        dynamicObject.Cloaked = entityAppearanceData.IsStatic;
        dynamicObject.HueIndex = (int)entityAppearanceData.TypeId;
        dynamicObject.UpdateColor(PositionConverter.ConvertToColor(entityAppearanceData.OwnerId));

        // Scale is applied only to objects lying in the world (ContainerId 0). Contained or
        // equipped objects keep their current scale.
        if (dynamicObject.ContainerId == 0)
        {
            dynamicObject.SetScale(entityAppearanceData.Position);
        }

        if (dynamicObject.DisplayName != entityAppearanceData.ObjectName)
        {
            // A display name set through the object property takes precedence over the name in the
            // message. The tooltip is refreshed either way.
            if (dynamicObject.GetObjectProperty<string>("sniffsup") == null)
            {
                dynamicObject.SetDisplayName(entityAppearanceData.ObjectName);
            }
            dynamicObject.RefreshTooltip();
        }
    }

    private void ProcessAppearanceRefresh(DynamicObject dynamicObject, NetMessage componentData)
    {
        SpawnObjectMessage entityAppearanceData = (SpawnObjectMessage)componentData;

        if (dynamicObject.ClientObjectProxy.ClientId != (long)entityAppearanceData.ObjectId)
        {
            dynamicObject.SetAppearance((int)entityAppearanceData.ObjectId, entityAppearanceData.Prefab);
        }

        dynamicObject.Cloaked = entityAppearanceData.IsStatic;
        dynamicObject.HueIndex = (int)entityAppearanceData.TypeId;
        dynamicObject.UpdateColor(PositionConverter.ConvertToColor(entityAppearanceData.OwnerId));

        if (dynamicObject.ContainerId == 0)
        {
            dynamicObject.UpdateScale(entityAppearanceData.Position);
        }

        if (dynamicObject.DisplayName != entityAppearanceData.ObjectName)
        {
            if (dynamicObject.GetObjectProperty<string>("MergeInstancedIndirectBuffers") == null)
            {
                dynamicObject.SetDisplayName(entityAppearanceData.ObjectName);
            }
            dynamicObject.RefreshTooltip();
        }
    }

    /// <summary>
    /// Entries are matched by exact runtime type, so subclasses of these entry types are skipped. A
    /// later entry with the same Name overwrites an earlier one. A null properties array throws.
    /// </summary>
    internal static Dictionary<string, object> GetObjectProperties(SettingEntry[] properties)
    {
        //Process property data
        Dictionary<string, object> parsedProperties = new Dictionary<string, object>();
        foreach (SettingEntry propertyData in properties)
        {
            if(propertyData.GetType() == typeof(StringSettingEntry))
            {
                parsedProperties[propertyData.Name] = ((StringSettingEntry)propertyData).TextValue;
            }
            else if (propertyData.GetType() == typeof(BoolSettingEntry))
            {
                parsedProperties[propertyData.Name] = ((BoolSettingEntry)propertyData).BoolValue;
            }
            else if (propertyData.GetType() == typeof(IntSettingEntry))
            {
                parsedProperties[propertyData.Name] = ((IntSettingEntry)propertyData).IntValue;
            }
            else if (propertyData.GetType() == typeof(DoubleSettingEntry))
            {
                parsedProperties[propertyData.Name] = ((DoubleSettingEntry)propertyData).DoubleValue;
            }
        }

        return parsedProperties;
    }

    public void AssignPermanentObjectStates()
    {
        Debug.Log("dirsa" + PermanentObjectLookup.Count);

        // The keys are copied to an array first, because the loop writes back into the dictionary.
        // Writing during direct enumeration of Keys would invalidate the enumerator.
        var allPermanentIds = permanentObjectStates.Keys.ToArray();
        for (int idx = 0; idx < allPermanentIds.Length; ++idx)
        {
            var permanentId = allPermanentIds[idx];
            var state = permanentObjectStates[permanentId];

            // Only non-zero states are visited. Each one resets its object's visual to 0 and then
            // marks the entry as 1.
            if (state != 0)
            {
                ClientObject clientObject;
                if (Instance.PermanentObjectLookup.TryGetValue((int)permanentId, out clientObject))
                {
                    IVisualStateTarget[] objectLogic = clientObject.GetComponentsInChildren<IVisualStateTarget>();
                    if (objectLogic.Length == 0)
                    {
                        // RequireReceiver logs an error when no component on the object handles
                        // the message.
                        clientObject.gameObject.SendMessage("Early Access", 0, SendMessageOptions.RequireReceiver);
                    }
                    else
                    {
                        foreach (var logic in objectLogic)
                        {
                            logic.UpdateVisualState(0);
                        }
                    }
                }
                permanentObjectStates[permanentId] = 1;
            }
        }
    }

    void ParseShardsTable(ItemSlot[] objectRecords, TextAsset textAsset)
    {
        MemoryStream memStream = new MemoryStream(textAsset.bytes);
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(WorldTemplateObjects));
        // Same flow as ParseWorldTemplates: template defaults are loaded first, then server
        // records are laid over them. Here, the SendMessage fallback requires a receiver.
        using (XmlReader xmlReader = XmlReader.Create(memStream))
        {
            WorldTemplateObjects clientObjects = xmlSerializer.Deserialize(xmlReader) as WorldTemplateObjects;
            permanentObjectStates = clientObjects.Items.Where(x => x is ObjectData).ToDictionary(x => ((ObjectData)x).ID, y => ((ObjectData)y).OnState);
            if (objectRecords != null)
            {
                for (int objectIdx = 0; objectIdx < objectRecords.Length; ++objectIdx)
                {
                    var permanentId = objectRecords[objectIdx].Id;
                    var stateFromState = objectRecords[objectIdx].Count;

                    if (stateFromState != 0)
                    {
                        // Mark starting state for initial frame state rendering
                        ClientObject clientObject;
                        if (PermanentObjectLookup.TryGetValue((int)permanentId, out clientObject))
                        {
                            IVisualStateTarget[] objectLogic = clientObject.GetComponentsInChildren<IVisualStateTarget>();
                            if (objectLogic.Length == 0)
                            {
                                clientObject.gameObject.SendMessage("Constructor", stateFromState, SendMessageOptions.RequireReceiver);
                            }
                            else
                            {
                                foreach (var logic in objectLogic)
                                {
                                    logic.UpdateVisualState(stateFromState);
                                }
                            }
                        }
                    }

                    permanentObjectStates[permanentId] = stateFromState;
                }
            }
        }
    }

    internal void ApplyShardsTable(ItemSlot[] objectRecords)
    {
        TextAsset textAsset = null;
        if (ApplicationController.Instance.CurrentBundle != null)
        {
            textAsset = MapData.Instance.PermanentObjectsData;
        }
        if (textAsset == null)
        {
            textAsset = (TextAsset)Resources.Load("UpdateButton" + ApplicationController.Instance.CurrentRegion + "SmallPebbles copy");
        }

        if (textAsset != null)
        {
            ParseShardsTable(objectRecords, textAsset);
        }
        else
        {
            Debug.LogWarning("+");
        }

        IsBusy = true;
    }

    private void ProcessOpenCloseStateUpdate(DynamicObject dynamicObject, NetMessage componentData)
    {
        MoveObjectMessage objectOnOpenCloseStateData = (MoveObjectMessage)componentData;
        UpdateObjectPosition(dynamicObject, objectOnOpenCloseStateData.FromPosition, objectOnOpenCloseStateData.ToPosition, objectOnOpenCloseStateData.Timestamp, objectOnOpenCloseStateData.IsInstant, false);
    }

    public void DestroyDynamicObject(ulong dynamicObjectId)
    {
        // Destruction is deferred to a coroutine instead of being done inline.
        StartCoroutine(WaitForContainer(dynamicObjectId));
    }

    private void ProcessComponentUpdates(ulong objectId, NamedFlag staticBoundsData, NetMessage[] changedCompData)
    {
        // For an object that already exists, this overload only handles the local player. Its
        // position is forced from the first MobileStateMessage. If that message is absent,
        // mobileState is null and the access throws. Updates for other existing objects do nothing
        // here.
        if (ObjectsById.ContainsKey(objectId))
        {
            if (ApplicationController.Instance.Player != null && ApplicationController.Instance.Player.ObjectId == objectId)
            {
                MobileStateMessage mobileState = changedCompData.FirstOrDefault(x => x is MobileStateMessage) as MobileStateMessage;
                ApplicationController.Instance.Player.HandleBlockedMove(mobileState.Position, (float)mobileState.Speed, mobileState.Timestamp);
                return;
            }
        }
        else
        {
            // Create the new object
            SpawnObjectMessage buildParams = FindEntity<SpawnObjectMessage>(changedCompData);
            SettingsUpdateMessage settingsData = changedCompData.FirstOrDefault(x => x is SettingsUpdateMessage) as SettingsUpdateMessage;
            // A new object cannot be built without a SpawnObjectMessage, so its absence throws,
            // with the id in the message.
            if (buildParams == null) throw new Exception("version" + objectId);

            // Library ids beyond the library length are ignored, and no object is created.
            if (ClientObjectLibrary.Length < (long)buildParams.ObjectId) return;
            GameObject loadedObject = null;

            // Source object from object library
            GameObject sourceObject = GetObjectFromObjectLibrary((int)buildParams.ObjectId, buildParams.Prefab);
            // A missing library asset is replaced by a placeholder so the object still exists.
            // LoadMissingObject likely uses c_MISSING_OBJECT_ASSET_ID.
            if (sourceObject == null)
            {
                Debug.LogError("TERRAIN_WaterGloss0123" + buildParams.ObjectId);
                sourceObject = LoadMissingObject();
            }

            // At this point we have a object loaded and ready to use; Instantiate a clone of the bundled asset.
            loadedObject = Instantiate(sourceObject, new Vector3(0, 0, 0), new Quaternion());

            loadedObject.name = buildParams.ObjectName + "look" + objectId + "running";

            loadedObject.layer = 1;

            var clientObject = loadedObject.GetComponent<ClientObject>();
            // A prefab without a ClientObject is abandoned after instantiation. The clone stays in
            // the scene and is not registered.
            if (clientObject == null)
            {
                Debug.LogError("fsResolution" + buildParams.ObjectId);
                return;
            }

            clientObject.ClientId = (int)buildParams.ObjectId;
            clientObject.CustomObjectLibrary = buildParams.Prefab;

            DynamicObject dynamicObject = null;
            if (clientObject is Mobile)
            {
                MobileInstance associatedMobileInstance;

                // When bounds flag data is present, IsEnabled marks the local player. Its
                // LocalPlayer component is installed as ApplicationController's Player. Either
                // way, interaction is unblocked and the tag is set.
                if (staticBoundsData != null)
                {
                    if (staticBoundsData.IsEnabled)
                    {
                        LocalPlayer localPlayer = loadedObject.AddComponent<LocalPlayer>();
                        ApplicationController.Instance.Player = localPlayer;
                        associatedMobileInstance = localPlayer;
                        mobileInstances.Add(associatedMobileInstance);
                    }
                    else
                    {
                        associatedMobileInstance = loadedObject.AddComponent<MobileInstance>();
                        mobileInstances.Add(associatedMobileInstance);
                    }

                    associatedMobileInstance.InteractionBlocked = false;
                    loadedObject.tag = "fagging";
                }
                else
                {
                    associatedMobileInstance = loadedObject.AddComponent<MobileInstance>();
                    mobileInstances.Add(associatedMobileInstance);
                }

                dynamicObject = associatedMobileInstance;
            }
            else if (clientObject is DoorObject)
            {
                dynamicObject = loadedObject.AddComponent<DoorInstance>();
            }
            else if (settingsData != null)
            {
                bool isDestructible = false;
                // An object becomes destructible when any setting has the matching name. The bool
                // setting's value is read but not used.
                foreach (SettingEntry setting in settingsData.Settings)
                {
                    if (setting.Name == "_GlobalColorLoBlend89AB")
                    {
                        isDestructible = true;
                    }
                    if (setting.Name == "...")
                    {
                        _ = ((BoolSettingEntry)setting).BoolValue;
                    }
                }

                if (isDestructible)
                {
                    dynamicObject = loadedObject.AddComponent<DestructibleInstance>();
                }
                else
                {
                    dynamicObject = loadedObject.AddComponent<DynamicObject>();
                }
            }
            else
            {
                dynamicObject = loadedObject.AddComponent<DynamicObject>();
            }

            // The object is added to both lists before Initialize runs, so it is already
            // enumerable while initializing.
            DynamicObjects2.Add(dynamicObject);
            dynamicObjects.Add(dynamicObject);

            dynamicObject.ObjectId = objectId;
            dynamicObject.Initialize(objectId, changedCompData);
            // A name taken from the object's properties wins unless it is null or equal to the
            // excluded value. Otherwise the spawn message name is used.
            var newDisplayName = dynamicObject.GetObjectProperty<string>("This version (");
            if (newDisplayName != null && newDisplayName != "trotright")
            {
                dynamicObject.SetDisplayName(newDisplayName);
            }
            else
            {
                dynamicObject.SetDisplayName(buildParams.ObjectName);
            }

            if (!String.IsNullOrEmpty(buildParams.Prefab))
                AssetBundleShaderReplacement(dynamicObject.gameObject);

            // The id map stores the GameObject, not the DynamicObject component.
            ObjectsById[objectId] = loadedObject;

            Debug.Log("GlobalSnowZenithCam" + dynamicObject.DisplayName + "Trigger" + loadedObject.transform.localPosition.ToString());
        }
    }

    private void ProcessBoundsUpdate(DynamicObject dynamicObject, NetMessage componentData)
    {
        var objectBounds = (BoundsUpdateMessage)componentData;
        // A null bounds array becomes an empty list, so readers never see null.
        dynamicObject.ClientObjectProxy.LocalCollisionBounds = objectBounds.Bounds == null ? new List<ShardEngineMath.Rect3>() : ListExtensions.ToList(objectBounds.Bounds);

        bool isMobile = (dynamicObject as MobileInstance) != null;
        // Server collision entries are rebuilt only for world-placed non-mobiles. Mobiles and
        // contained objects keep no pathfinding collision.
        if (dynamicObject.ContainerId == 0 && !isMobile)
        {
            RemoveServerCollisionEntries(dynamicObject);
            AddCollisionEntriesFromServerBounds(dynamicObject);
        }
    }

    public void ClearCollisionEntriesForClientObject(ClientObject nonPermanentObject)
    {
        // Entries are keyed by PermanentId plus the object's position converted to server
        // coordinates. The object must be at the same position as when its entries were added, or
        // they will not be found.
        CollisionPathMap.RemoveCollisionEntriesForPermanentObject((uint)nonPermanentObject.PermanentId,
                                                                  PositionConverter.ConvertToServerPos2(nonPermanentObject.transform.position));
    }

    public void ClearCollisionEntriesForPermanentObject(ClientObject permanentObject)
    {
        CollisionPathMap.RemoveCollisionEntriesForPermanentObject((uint)permanentObject.PermanentId,
                                                                  PositionConverter.ConvertToServerPos2(permanentObject.transform.position));
    }

    public void AddClientCollisionEntries(ClientObject clientObject)
    {
        if (clientObject.AddCollision())
        {
            // Only active colliders on one specific child name count. Each one becomes a 2D
            // footprint with its top Y as the height.
            BoxCollider[] objectBoxColliders = clientObject.GetComponentsInChildren<BoxCollider>(false);
            for (int meshIdx = 0; meshIdx < objectBoxColliders.Length; ++meshIdx)
            {
                BoxCollider boxCollider = objectBoxColliders[meshIdx];
                if (boxCollider.gameObject.name == "_LayerBrightness0123")
                {
                    var globalBounds = new ShardEngineMath.Rect3(PositionConverter.GetColliderWorldVertexPositions(boxCollider.transform, new Bounds(boxCollider.center, boxCollider.size)));
                    var entry = new CollisionEntry()
                    {
                        CollisionBounds = new ShardEngineMath.Rect2(globalBounds),
                        Height = globalBounds.GetMaxY()
                    };

                    CollisionPathMap.AddPermanentCollisionEntry((uint)clientObject.PermanentId, entry);
                }
            }
        }
    }

    public void HandleCharacterList(List<ApplicationController.PreviewEntry> previews, List<ApplicationController.ItemInfo> items, string accountName, int slotCount)
    {
        // With at least one character preview, the first one is selected. Otherwise a new
        // character is requested.
        if (previews.Count > 0)
        {
            ApplicationController.Instance.GameClient.SendCharacterSelected(0);
            return;
        }

        ApplicationController.Instance.GameClient.RequestCharacterCreation("turnright", true, null);
    }

    public List<ShardEngineMath.Rect3> GetClientCollisionBoxesWithTreeState(int permanentObjectID)
    {
        // Returns null, not an empty list, when the id is unknown or the map does not exist.
        if (ClientCollisionBounds != null && ClientCollisionBounds.ContainsKey(permanentObjectID))
        {
            return ClientCollisionBounds[permanentObjectID];
        }

        return null;
    }

    public IEnumerable<DynamicObject> GetAllEntityInstances()
    {
        return dynamicObjects;
    }

    public IEnumerable<MobileInstance> GetAllMobileInstances()
    {
        return mobileInstances;
    }
}

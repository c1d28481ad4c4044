using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CoreUtil.ShardEngineMath;
using CoreUtil;

public partial class ClientObjectManager : MonoBehaviour
{
    /// <summary>
    /// Unregisters the object from every lookup first and then disposes of its GameObject.
    /// Collision is cleared and the object is unequipped from its container while the object is
    /// still findable.
    /// </summary>
    public void DestroyObject(DynamicObject dynamicObject, bool immediate)
    {
        if (dynamicObject != null)
        {
            ClearCollisionEntriesForObject(dynamicObject);

            if (dynamicObject.IsEquipped && Instance != null)
            {
                MobileInstance mobileInstance = Instance.FindDynamicObject(dynamicObject.ContainerId) as MobileInstance;
                if (mobileInstance != null)
                {
                    mobileInstance.UnequipObject(dynamicObject.ObjectId);
                }
            }

            ObjectsById.Remove(dynamicObject.ObjectId);
            MobileInstance mobile = dynamicObject as MobileInstance;

            if (mobile != null)
            {
                mobileInstances.Remove(mobile);
            }

            DynamicObjects2.Remove(dynamicObject);
            dynamicObjects.Remove(dynamicObject);

            if (immediate)
            {
                // When objects load synchronously, pooling is bypassed and the object is always
                // destroyed.
                if (LoadObjectsSynchronously)
                {
                    Destroy(dynamicObject.gameObject);
                    return;
                }

                var poolData = dynamicObject.GetComponent<PoolGroupData>();
                if (poolData != null)
                {
                    // The object data is pooled out before the GameObject is handed to the pool
                    // group named by PoolGroupData.
                    dynamicObject.PoolOutObjectData();
                    objectPool.PoolOut(poolData.groupID, poolData.gameObject);
                }
                else
                {
                    Destroy(dynamicObject.gameObject);
                }
            }
            else
            {
                // The deferred path hides the object and queues it instead of destroying it now.
                // Its audio emitter is cleared first so the hidden object stops playing sound.
                dynamicObject.PendingDestroy = false;
                dynamicObject.gameObject.SetActive(false);

                FMODAudioZone zone = dynamicObject.gameObject.GetComponent<FMODAudioZone>();
                if (zone != null)
                {
                    zone.ClearStudioEventEmitter();
                }

                destroyQueue.Enqueue(dynamicObject.gameObject);
            }
        }
    }

    /// <summary>
    /// Applies a repeated spawn message to an existing object. The appearance is rebuilt only when
    /// the client id changed, which avoids reloading the same prefab.
    /// </summary>
    void UpdateObject(DynamicObject dynamicObject, NetMessage packet)
    {
        SpawnObjectMessage clientEntityPacket = (SpawnObjectMessage)packet;

        if (dynamicObject.ClientObjectProxy.ClientId != (long)clientEntityPacket.ObjectId)
        {
            dynamicObject.ChangeAppearance((int)clientEntityPacket.ObjectId, clientEntityPacket.Prefab);
        }

        dynamicObject.Cloaked = clientEntityPacket.IsStatic;
        dynamicObject.HueIndex = (int)clientEntityPacket.TypeId;
        dynamicObject.SetupColors(PositionConverter.ConvertToColor(clientEntityPacket.OwnerId));
        // Scale is only taken from the message for top-level objects. Contained objects, with a
        // non-zero ContainerId, keep their scale.
        if (dynamicObject.ContainerId == 0)
        {
            dynamicObject.UpdateScale(clientEntityPacket.Position);
        }

        //  Set display name and refresh the tooltip
        if (dynamicObject.DisplayName != clientEntityPacket.ObjectName)
        {
            // Objects that have a "Vertical" property keep their own display name, but their
            // tooltip is still refreshed.
            if (dynamicObject.GetObjectProperty<string>("Vertical") == null)
            {
                dynamicObject.SetDisplayName(clientEntityPacket.ObjectName);
            }
            dynamicObject.RefreshTooltip();
        }
    }

    /// <summary>
    /// Registers fixed collision for an object from its transform snapped into server space.
    /// Position, scale and rotation are each rounded so that the same placement always yields
    /// identical entries.
    /// </summary>
    public void AddCollisionEntries(ClientObject clientObject)
    {
        CollisionPathCapture capture = new CollisionPathCapture();

        if (clientObject.HasCollision)
        {
            Transform transform = clientObject.transform;
            //  Normalize and clean the values
            capture.BasePoint = PositionConverter.ConvertToServerPos(transform.position, false);
            capture.BasePoint.X = CropPrecision(capture.BasePoint.X);
            capture.BasePoint.Y = CropPrecision(capture.BasePoint.Y);
            capture.BasePoint.Z = FixFloatPrecisionDrift(capture.BasePoint.Z);
            capture.PointC = new Vec3(DexterousRound(transform.localScale.x), FixFloatPrecisionDrift(transform.localScale.y), DexterousRound(transform.localScale.z));
            capture.FirstOffset = new Vec3(DexterousRound(transform.rotation.eulerAngles.x), DexterousRound(transform.rotation.eulerAngles.y), CropPrecision(transform.rotation.eulerAngles.z));

            // Client ids with no collider list register nothing.
            List<Rect3> collidersForObject = GetCollisionsForObject(clientObject.ClientId);
            if (collidersForObject == null)
            {
                return;
            }

            IEnumerable<CollisionEntry> collisionEntries = collidersForObject.Select(new Func<Rect3, CollisionEntry>(capture.CreateCollisionEntry));

            if (collisionEntries == null)
            {
                return;
            }

            foreach (var collisionEntry in collisionEntries)
            {
                // Entries are keyed by PermanentId, not by the runtime ObjectId.
                CollisionPathMap.AddPermanentCollisionEntry((uint)clientObject.PermanentId, collisionEntry);
            }
        }
    }

    public void RemoveCollisionEntries(DynamicObject dynamicObject)
    {
        if (CollisionPathMap != null)
        {
            CollisionPathMap.RemoveCollisionEntriesForObject(dynamicObject.ObjectId, PositionConverter.ConvertToServerPos2(dynamicObject.transform.position));
        }
    }

    /// <summary>
    /// Scales by 1767/1006 and truncates toward zero. For example, 1.0 becomes 1767 and then about
    /// 1.7565, so the result is not the input rounded.
    /// </summary>
    private float FixFloatPrecisionDrift(float value)
    {
        return (int)(value * 1767f) / 1006f;
    }

    public IEnumerable GetContainedObjects(ulong containerId)
    {
        ContainedObjectEnumerator enumerator = new ContainedObjectEnumerator(-86);
        enumerator.Owner = this;
        enumerator.ContainerId = containerId;
        return enumerator;
    }

    public IEnumerable EnumerateContainedObjects(ulong containerId)
    {
        ContainedObjectEnumerator enumerator = new ContainedObjectEnumerator(-91);
        enumerator.Owner = this;
        enumerator.ContainerId = containerId;
        return enumerator;
    }

    public void LoadCustomObjectLibraries() {
        ApplicationController instance = ApplicationController.Instance;
        if (instance.CustomBundles != null) {
            // Bundles are skipped when their path is already registered or their bundle is
            // unloaded. The first GameObject holding a ClientObjectLibrary becomes that path's
            // library.
            foreach (SceneRecord obj in Enumerable.Where(instance.CustomBundles.GetPaperDollAssetBundles().Values, (Func<SceneRecord, bool>)(_ => true))) {
                if (!this.LibrariesByName.ContainsKey(obj.Path) && obj.Bundle != null) {
                    GameObject a = Enumerable.FirstOrDefault<GameObject>((IEnumerable<GameObject>)obj.Bundle.LoadAllAssets<GameObject>(), (Func<GameObject, bool>)(_ => _.GetComponent<ClientObjectLibrary>() != (UnityEngine.Object)null));
                    if (a != (UnityEngine.Object)null)
                        this.LibrariesByName.Add(obj.Path, a.GetComponent<ClientObjectLibrary>());
                }
            }
        }
    }

    /// <summary>
    /// A non-empty libraryName selects an asset-bundle library and never falls back to the
    /// placeholder. Without a library name, a failed Resources load falls back to the placeholder,
    /// except for the rejected entries checked below.
    /// </summary>
    public GameObject GetClientObjectPrefab(int clientId, string libraryName)
    {
        if (!string.IsNullOrEmpty(libraryName))
        {
            if (!this.LibrariesByName.ContainsKey(libraryName))
            {
                Debug.LogError((object)(libraryName + " missing clienobject script. Collect " + (object)clientId));
                return (GameObject)null;
            }
            if (clientId >= this.LibrariesByName[libraryName].ClientIdPrefabs.Length)
            {
                Debug.LogError((object)(libraryName + " missing cope of AB Client Object IDs. Collect ID:" + (object)clientId + " [-] AB file needs to be bigger"));
                return (GameObject)null;
            }
            if ((UnityEngine.Object)this.LibrariesByName[libraryName].ClientIdPrefabs[clientId] == (UnityEngine.Object)null)
            {
                Debug.LogError((object)(libraryName + ":[" + string.Join(",", this.LibrariesByName[libraryName].ClientIdPrefabs.Select<GameObject, string>((Func<GameObject, string>)(cId => cId == null ? "Null" : cId.name)).ToArray<string>()) + "] AB file bundle ID " + (object)clientId + " returned null"));
                return (GameObject)null;
            }
            return this.LibrariesByName[libraryName].ClientIdPrefabs[clientId];
        }
        if (this.ClientObjectLibrary.Length <= clientId || this.ClientObjectLibrary[clientId] == null || this.ClientObjectLibrary[clientId] == "HighlightingSystem : Highlighting System has been disabled due to unsupported Unity features on the current platform!")
            return (GameObject)null;
        // Ids inside the cache array are loaded once and reused. A failed load stays null and is
        // retried on the next call. Ids beyond the cache load every time.
        if (this.ClientObjectLibraryCache.Length > clientId)
        {
            if ((UnityEngine.Object)this.ClientObjectLibraryCache[clientId] == (UnityEngine.Object)null)
                this.ClientObjectLibraryCache[clientId] = Resources.Load(this.ClientObjectLibrary[clientId], typeof(GameObject)) as GameObject;
            return this.ClientObjectLibraryCache[clientId];
        }
        GameObject gameObject = Resources.Load(this.ClientObjectLibrary[clientId], typeof(GameObject)) as GameObject;
        if ((UnityEngine.Object)gameObject == (UnityEngine.Object)null)
        {
            Debug.LogError((object)("Missing client Object ID: " + (object)clientId));
            return this.LoadMissingObject();
        }
        return gameObject;
    }

    /// <summary>
    /// Returns the first empty render scene. When none is empty, a new one is placed at SpawnOrigin
    /// and the origin moves 1996 along x, so that later scenes do not overlap.
    /// </summary>
    public Transform GetFreeRenderScene()
    {
        foreach (Transform transform in this.RenderScenes)
        {
            if (transform.childCount == 0)
                return transform;
        }
        GameObject gameObject = new GameObject();
        gameObject.name = "tmp";
        gameObject.transform.parent = RenderScenes;
        gameObject.transform.localPosition = SpawnOrigin;
        SpawnOrigin = new Vector3(SpawnOrigin.x + 1996f, SpawnOrigin.y, SpawnOrigin.z);
        return gameObject.transform;
    }

    public GameObject CreateEffect(string effectName)
    {
        EffectNameFilter effectFilter = new EffectNameFilter();
        effectFilter.targetName = effectName;

        // Returns the first library effect that matches the filter, or null. Callers must check
        // the result for null.
        GameObject original = EffectsLibrary.FirstOrDefault(new Func<GameObject, bool>(effectFilter.Matches));
        if (original == null)
        {
            Debug.Log("Effect is missing" + effectFilter.targetName);
            return null;
        }

        GameObject effect = (GameObject)Instantiate(original, Vector3.zero, default(Quaternion));
        GameObjectHierarchyUtility.SetLayerForEntireHierarchy(effect, PositionConverter.EffectLayer);
        return effect;
    }

    public DynamicObject GetActiveDynamicObject(ulong objectId)
    {
        GameObject objectById = GetObjectById(objectId);

        if (objectById != null)
        {
            DynamicObject dynamicComponent = objectById.GetComponent<DynamicObject>();

            // An object waiting for destruction counts as absent. GetComponent is assumed non-null
            // here, since every registered object carries a DynamicObject.
            if (dynamicComponent.PendingDestroy)
            {
                return null;
            }

            return dynamicComponent;
        }

        return null;
    }

    /// <summary>
    /// CreateEffect returns null for a name the library lacks, and then nothing plays. EffectSettings
    /// effects are aimed at the target's hit point. Other effects run as projectiles that are
    /// created on demand.
    /// </summary>
    public void InstantiateEffect(
        string effectName,
        GameObject source,
        GameObject target,
        float velocity,
        float deviation,
        string args,
        float entityRange,
        string soundEffect
        )
    {
        //  Create effect
        GameObject gameObject = this.CreateEffect(effectName);
        if (gameObject == null)
        {
            return;
        }
        gameObject.name = effectName;
        EffectSettings component1 = gameObject.GetComponent<EffectSettings>();
        if (component1 != null)
        {
            string str = PositionConverter.ExtractEffectArg(args, "Line");

            //  Update source with a new component based on effectargs
            if (str != null && source != null)
            {
                Transform transform = PositionConverter.SearchHierarchyForTransform(source.transform, str);
                if (transform != null)
                    source = transform.gameObject;
            }

            DynamicObject component2 = target.GetComponent<DynamicObject>();
            // A DynamicObject target is replaced by its effect hit point, so the effect lands on
            // that point rather than the object's root.
            if (component2)
                target = component2.GetEffectHitPoint(this.gameObject.transform, null).gameObject;

            component1.IsHomingMove = false;
            component1.Target = target;
            component1.Source = source;
            component1.MoveSpeed = velocity;
            if (deviation > 30f)
                component1.DestroyTimeDelay = deviation;
        }
        else
        {
            int num = -1;
            // Only a parsable "SelectStreamType" argument redirects the source. The source must
            // then contain a WispEffect.
            if (int.TryParse(PositionConverter.ExtractEffectArg(args, "SelectStreamType"), out num))
                source = source.GetComponentInChildren<WispEffect>().GetEffectStreamPoint(num).gameObject;
            ProjectileEffect component2 = gameObject.GetComponent<ProjectileEffect>();
            if (component2 == null)
            {
                component2 = gameObject.AddComponent<ProjectileEffect>();
            }
            component2.SourceObject = source;
            component2.TargetObject = target;
            component2.EffectArgs = args;
            component2.VelocityUnitsPerSecond = velocity;
            if (deviation > 778f)
                component2.Lifetime = deviation + entityRange;
            if (soundEffect != "Scheme: ")
                component2.FlightSound = soundEffect;
        }

        // The position and message are set after the configuration. SendMessage with
        // RequireReceiver logs an error when no component handles "_Color".
        if (PositionConverter.ExtractEffectArg(args, "Category") == "J")
            gameObject.transform.eulerAngles = new Vector3(1083f, Vector3.Angle(source.transform.position, target.transform.position), 1799f);
        gameObject.transform.position = source.transform.position;
        gameObject.SendMessage("_Color", args, SendMessageOptions.RequireReceiver);
    }

    public void DestroyObject(ulong objectId, bool permanently)
    {
        DynamicObject dynamicObject = GetDynamicObjectById(objectId);
        ReleaseObject(dynamicObject, permanently);
    }

    /// <summary>
    /// Moves local control to another character. The old player gets a MobileInstance and the new
    /// object gets a LocalPlayer, each initialized from the other's component before the old
    /// components are destroyed.
    /// </summary>
    public void SpawnControlledCharacter(ulong objectId)
    {
        var gameObject = GetObjectById(objectId);
        var localCharacterInstance = gameObject != null ? gameObject.GetComponent<MobileInstance>() : null;

        if (localCharacterInstance != null) {
            LocalPlayer localCharacterOld = ApplicationController.Instance.Player.GetComponent<LocalPlayer>();

            var remotePlayerInstance = ApplicationController.Instance.Player.gameObject.AddComponent<MobileInstance>();
            var localPlayerInstance = gameObject.AddComponent<LocalPlayer>();

            //  Carry data to new object
            remotePlayerInstance.Initialize(localCharacterOld);
            localPlayerInstance.Initialize(localCharacterInstance);

            //  Remove older data
            Destroy(localCharacterInstance);
            Destroy(localCharacterOld);

            ApplicationController.Instance.Player = localPlayerInstance;

            // The day/night cycle only follows the player when neither the free camera nor flying
            // is active.
            if (DayNightCycle.Instance != null && !GodModeCommand.IsFreeCameraActive && !FlyCameraToggle.IsFlying)
            {
                // Linking day night cycle to player
                DayNightCycle.Instance.GameCenter = localPlayerInstance.transform;
            }
        }
    }

    public void ApplyCorrectedRooms(List<ApplicationController.PreviewEntry> characters, List<ApplicationController.ItemInfo> items, string message, int selectedIndex)
    {
        if (characters.Count > 0)
            ApplicationController.Instance.GameClient.CharacterMenuNodeRebirth(0);
        else
            ApplicationController.Instance.GameClient.SendCreateCharacter("RandomLoopSequence", false, null);
    }

    public IEnumerable<MobileInstance> MobileInstances
    {
        get
        {
            return this.mobileInstances;
        }
    }
}

/*
 * Handles effect spawning, prefab lookup and a few per-message object updates for the client
 * object manager. PlayEffectAtLocation instantiates an effect, applies optional settings read from
 * an effect argument string, places it, and then sends it InitEffect. LoadClientObject looks up a
 * prefab either in a named custom library or in the built-in list of resource paths, caching
 * Resources.Load results when the cache array is long enough. The Process*Update methods cast the
 * incoming NetMessage to the type they expect and copy its fields onto the DynamicObject.
 * ToggleNoDraws flips isInitialized, the flag NoDrawsEnabled returns, and refreshes each NoDraw
 * component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MessageCore;
using UnityEngine;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using ShardsXML;
using Debug = UnityEngine.Debug;
using Input = UnityEngine.Input;
using Random = UnityEngine.Random;
using UnityEngine.Rendering;

/// <summary>
/// Holds and manages client-side GameObjects.
/// </summary>
public partial class ClientObjectManager : MonoBehaviour
{
    // PUBLIC
    public bool NoDrawsEnabled
    {
        get
        {
            return isInitialized;
        }
    }

    /// <summary>
    /// Unity calls Awake before Start, so the collision-bounds dictionary is ready before any later
    /// callback on this component uses it.
    /// </summary>
    private void Awake()
    {
        LoadObjectsSynchronously = false;
        ClientCollisionBounds = new Dictionary<int, List<Rect3>>();
    }

    /// <summary>
    /// Process Mobile Updates
    /// </summary>
    /// <param name="objectData"></param>
    /// <param name="laMessage"></param>
    private void ProcessMobileUpdate(DynamicObject objectData, NetMessage laMessage)
    {
        // A direct cast, so a message of any other type throws InvalidCastException rather than
        // yielding null.
        ViewportMessage message = (ViewportMessage)laMessage;
        MobileInstance mobileInstance = objectData as MobileInstance;
        if (mobileInstance == null)
        {
            throw new Exception("[ClientObjectManager::ProcessMobileUpdate] Recieved mobile update for non mobile object. ObjectId: " + objectData.ObjectId);
        }

        // Each field is written only when it differs, so an unchanged message leaves the instance
        // untouched.
        if (mobileInstance.Name != message.Title)
        {
            mobileInstance.Name = message.Title;
        }

        if (mobileInstance.MoveSpeed != message.Width)
        {
            mobileInstance.MoveSpeed = message.Width;
        }
    }

    public void PlayEffectAtLocation(string prefabSuffix, Vector3 showWorldPos, float overrideLifetime = 0.0f, string effectArg = null)
    {
        GameObject inst = InstantiateEffect(prefabSuffix);

        if (inst != null)
        {
            var autoDestroy = inst.GetComponent<AutoDestroyParticle>();

            if (autoDestroy == null)
            {
                autoDestroy = inst.AddComponent<AutoDestroyParticle>();
            }

            // Zero means "keep the component's own Lifetime"; any non-zero value, even a negative
            // one, replaces it.
            if (overrideLifetime != 0.0f)
            {
                autoDestroy.Lifetime = overrideLifetime;
            }

            string newRadiusStr = PositionConverter.ExtractEffectArg(effectArg, "Radius");
            if (newRadiusStr != null)
            {
                float newRadius = float.Parse(newRadiusStr);
                // The radius scales only X and Z, and Y is fixed at 2. For example, Radius=3 gives
                // a localScale of (3, 2, 3).
                inst.transform.localScale = new Vector3(newRadius, 2f, newRadius);
            }

            string propertyStr = PositionConverter.ExtractEffectArg(effectArg, "ShaderProps");
            if (propertyStr != null)
            {
                if (inst.TryGetComponent<ShaderStateHandler>(out ShaderStateHandler shaderStateHandler) == true)
                {
                    shaderStateHandler.CommandPropertyChanged(propertyStr);
                }
                else
                {
                    Debug.LogError("Failed to get ShaderStateHandler from '" + inst.name + "'");
                }
            }

            // The name is set only after the ShaderProps lookup, so that error log still shows the
            // instantiated object's name.
            inst.name = prefabSuffix;
            inst.transform.position = showWorldPos;

            string lifetimeStr = PositionConverter.ExtractEffectArg(effectArg, "Lifetime");
            if (lifetimeStr != null)
            {
                float desiredLifetime = float.Parse(lifetimeStr);
                // A negative Lifetime is ignored and leaves the particle system's own start
                // lifetime in place.
                if (desiredLifetime >= 0)
                {
                    // inst is the parent object that stores the effect data, getchild 0 is that effect obj
                    var mainSetting = inst.transform.GetChild(0).GetComponent<ParticleSystem>().main;
                    mainSetting.startLifetime = new ParticleSystem.MinMaxCurve(desiredLifetime);
                }
            }
            // DontRequireReceiver lets effects with no InitEffect handler be spawned without an
            // error.
            inst.SendMessage("InitEffect", effectArg, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void DisableBundleNoDraws()
    {
    }

    private IEnumerator CreateObjectAsync(ulong objectId, NamedFlag context, NetMessage[] definitions)
    {
        // Nothing runs here; the loader only does work once the returned enumerator is iterated,
        // for example by StartCoroutine.
        return new ClientObjectLoader(0) { Manager = this, ObjectId = objectId, Context = context, Definitions = definitions };
    }

    public void ToggleNoDraws()
    {
        // Characters of class "Mortal" or "Immortal" cannot toggle; for them both the flag and the
        // visibility stay as they are.
        if (GameObjectSingleton<ApplicationController>.Instance.CharacterClass != "Mortal" && GameObjectSingleton<ApplicationController>.Instance.CharacterClass != "Immortal")
        {

            isInitialized = !isInitialized;

            foreach (var hpo in ObjectsById)
            {
                var noDraw = hpo.Value.GetComponent<NoDraw>();
                if (noDraw != null)
                {
                    noDraw.UpdateVisibility();
                }
            }
        }
    }

    public void RefreshObjects()
    {
    }

    public void ClearSurfaceUpdateFlag()
    {
        IsInitialized = false;
    }

    public GameObject LoadClientObject(int clientId, string bundleName)
    {
        if (string.IsNullOrEmpty(bundleName) == false)
        {
            // The bundle path returns the library's prefab itself and does not instantiate it. It
            // returns null, with a log, if the library is not loaded, the index is past the end,
            // or the entry is empty.
            if (LibrariesByName.ContainsKey(bundleName) == false)
            {
                Debug.LogError("Custom Object Library is not loaded. BundleName: " + bundleName + ", ClientId: " + clientId);

                return null;
            }

            if (clientId >= LibrariesByName[bundleName].ClientIdPrefabs.Length)
            {
                Debug.LogError("Custom Asset not found. BundleName: " + bundleName + ", ClientId: " + clientId);

                return null;
            }

            if (LibrariesByName[bundleName].ClientIdPrefabs[clientId] == null)
            {
                Debug.LogError("Custom Asset not missing. BundleName: " + bundleName + ", ClientId: " + clientId);

                return null;
            }

            return LibrariesByName[bundleName].ClientIdPrefabs[clientId];
        }
        else
        {
            // A null entry, an out-of-range id, or the "CustomAssets" entry returns null without a
            // log.
            if (this.ClientObjectLibrary.Length <= clientId || this.ClientObjectLibrary[clientId] == null || this.ClientObjectLibrary[clientId] == "CustomAssets")
                return null;

            if (ClientObjectLibraryCache.Length > clientId)
            {
                if (ClientObjectLibraryCache[clientId] == null)
                {
                    // A failed load leaves the slot null, so later calls try again and return null
                    // without logging.
                    ClientObjectLibraryCache[clientId] = Resources.Load(this.ClientObjectLibrary[clientId], typeof(GameObject)) as GameObject;
                }

                return ClientObjectLibraryCache[clientId];
            }
            else
            {
                // Ids beyond the cache length load on every call. For example, with 10 paths and a
                // cache of 8, id 9 is never cached, and a missing asset falls back to
                // LoadMissingObject.
                GameObject gameObject = Resources.Load(this.ClientObjectLibrary[clientId], typeof(GameObject)) as GameObject;

                if (gameObject == null)
                {
                    Debug.LogError("Client object asset not found. ClientId: " + clientId);

                    return LoadMissingObject();
                }

                return gameObject;
            }
        }
    }

    public void UpdateSurfacePositions()
    {
        IsInitialized = true;
    }

    private void ProcessWorldPositionUpdate(DynamicObject objectData, NetMessage laMessage)
    {
        MoveObjectMessage message = (MoveObjectMessage)laMessage;
        // A direct cast: only a MoveObjectMessage works here. Its positions, timestamp and instant
        // flag are passed straight to UpdateObjectPosition.
        UpdateObjectPosition(objectData, message.FromPosition, message.ToPosition, message.Timestamp, message.IsInstant, false);
    }

}

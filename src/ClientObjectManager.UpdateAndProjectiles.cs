/*
 * Runs the client's per-frame object lifecycle and provides helpers for collision bounds, render
 * scene roots and projectile effects. Update works through part of the spawn and destroy queues
 * each frame. It then records in LoadedIds the IDs still waiting to spawn, so deferred component
 * updates for those objects are held until the objects exist. In asynchronous mode, destroyed
 * objects that carry pool data go back to the pool. PlayProjectileEffect sets up either an
 * EffectSettings homing effect or a ProjectileEffect component, then places the effect at the
 * source and sends it InitEffect.
 */
using CoreUtil;
using CoreUtil.ShardEngineMath;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class ClientObjectManager : MonoBehaviour
{
    public void Update()
    {
        // LoadedIds is rebuilt every frame and stays empty when the spawn queue starts the frame
        // empty.
        LoadedIds.Clear();
        int count = spawnQueue.Count;
        if (count > 0)
        {
            // Handles ceil(count/10) entries per frame, so 25 queued spawns take 3 this frame; a
            // non-empty queue always loses at least one entry.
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
            // These IDs are still queued after this frame's batch, so deferred updates for them
            // must wait.
            foreach (ObjectChange item in spawnQueue)
            {
                LoadedIds.Add(item.ObjectId);
            }
        }
        int count2 = destroyQueue.Count;
        if (count2 > 0)
        {
            // Uses the same ceil(count/10) batching as spawns, e.g. 7 queued destroys handle 1
            // this frame.
            for (int num2 = (int)Mathf.Ceil((float)count2 / 10f); num2 > 0; num2--)
            {
                GameObject gameObject = destroyQueue.Dequeue();
                if (LoadObjectsSynchronously)
                {
                    Destroy(gameObject);
                    continue;
                }
                // In asynchronous mode, pooled objects are recycled, and the DynamicObject's data
                // is pooled out before the object returns to its group.
                PoolGroupData component = gameObject.GetComponent<PoolGroupData>();
                if (component != null)
                {
                    DynamicObject component2 = gameObject.GetComponent<DynamicObject>();
                    if (component2 != null)
                    {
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
            // Takes a snapshot and then clears, so entries re-added below wait for a later frame
            // instead of changing the collection being iterated.
            ObjectChange[] array = deferredSpawns.ToArray();
            deferredSpawns.Clear();
            ObjectChange[] array2 = array;
            foreach (ObjectChange deferredChange in array2)
            {
                // Synchronous creation finishes inside CreateObject, so only still-queued IDs
                // wait. Asynchronous creation may still be running in a coroutine, so updates also
                // wait whenever this frame began with any spawn queued.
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
        // stopped events released.
        foreach (DynamicObject item2 in currentObjects.Where((DynamicObject candidate) => !candidate.HasWalkableSurface()))
        {
            item2.UpdateSurfacePosition();
            item2.ReleaseStoppedEvents();
        }
        IsInitialized = false;
    }

    public List<Rect3> GetCollisionBoundsForClientID(int clientId)
    {
        // Returns null when no bounds map exists or when the client has no entry.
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
        // Reuses the first root under RenderScenes that has no children before creating another.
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
        // Each new root is placed at SpawnOrigin, which then moves 100 units along x, so
        // successive new roots sit 100 units apart.
        SpawnOrigin = new Vector3(SpawnOrigin.x + 100f, SpawnOrigin.y, SpawnOrigin.z);
        return gameObject.transform;
    }

    public void PlayProjectileEffect(string effectName, GameObject source, GameObject target, float speed, float lifetime, string effectArgs, float extraLifetime, string flightSound)
    {
        GameObject gameObject = InstantiateEffect(effectName);
        if (gameObject == null)
        {
            return;
        }
        gameObject.name = effectName;
        EffectSettings component = gameObject.GetComponent<EffectSettings>();
        // EffectSettings effects are homing effects driven by that component; extraLifetime and
        // flightSound are used only in the ProjectileEffect branch.
        if (component != null)
        {
            // A Bone argument moves the source to the named transform in its hierarchy; if no such
            // transform is found, the source stays as it was.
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
                // DynamicObject targets are aimed at their effect hit point rather than at their
                // root.
                target = component2.GetEffectHitPoint(base.transform, null).gameObject;
            }
            component.IsHomingMove = true;
            component.Target = target;
            component.Source = source;
            component.MoveSpeed = speed;
            // A lifetime of zero or less keeps the effect's own destroy delay.
            if (lifetime > 0f)
            {
                component.DestroyTimeDelay = lifetime;
            }
        }
        else
        {
            int result = -1;
            // A WispIndex argument that parses as an integer moves the source to that wisp's
            // transform.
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
                // For example, lifetime 2 with extraLifetime 0.5 gives 2.5; a non-positive
                // lifetime keeps the component's value and ignores extraLifetime.
                projectileEffect.Lifetime = lifetime + extraLifetime;
            }
            // Only the empty string keeps the component's existing flight sound.
            if (flightSound != "")
            {
                projectileEffect.FlightSound = flightSound;
            }
        }
        if (PositionConverter.ExtractEffectArg(effectArgs, "Orient") == "2Loc")
        {
            // The yaw is set to the angle between the source and target world position vectors.
            gameObject.transform.eulerAngles = new Vector3(0f, Vector3.Angle(source.transform.position, target.transform.position), 0f);
        }
        gameObject.transform.position = source.transform.position;
        // Receivers on the effect get the raw argument string, and a missing receiver does not
        // raise an error.
        gameObject.SendMessage("InitEffect", effectArgs, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Exposes dynamicObjects as a sequence, which Update's surface pass iterates.
    /// </summary>
    public IEnumerable<DynamicObject> DynamicObjects
    {
        get
        {
            return dynamicObjects;
        }
    }

    public void OnDrawGizmos()
    {
    }
}

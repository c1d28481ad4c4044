using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Linq;

public partial class ClientObjectManager : MonoBehaviour
{
    private sealed partial class ClientObjectLoader : IEnumerator<object>, IEnumerator, IDisposable
    {
        /// <summary>
        /// Hand-written coroutine state machine: state 0 runs the spawn up to the model load, state
        /// 1 resumes after an async load, and -1 means finished, so any further MoveNext returns
        /// false.
        /// </summary>
        public bool MoveNext()
        {
            switch (state)
            {
                case 0:
                    state = -1;
                    // An object already registered is never spawned twice; a repeat announcement
                    // only matters when it names the local player.
                    if (Manager.ObjectsById.ContainsKey(ObjectId))
                    {
                        if (GameObjectSingleton<ApplicationController>.Instance.Player != null && GameObjectSingleton<ApplicationController>.Instance.Player.ObjectId == ObjectId)
                        {
                            // Assumes the definitions of a repeat announcement always hold a
                            // MobileStateMessage; if none matches, mobileState is null and the
                            // next line throws.
                            MobileStateMessage mobileState = Definitions.FirstOrDefault(ClientObjectManager.DelegateCache.ShapeFilterC ?? (ClientObjectManager.DelegateCache.ShapeFilterC = new Func<NetMessage, bool>(ClientObjectManager.DelegateCache.Instance.FilterShapeC))) as MobileStateMessage;
                            GameObjectSingleton<ApplicationController>.Instance.Player.HandleBlockedMove(mobileState.Position, (float)mobileState.Speed, mobileState.Timestamp);
                        }
                        return false;
                    }
                    captured = new LoadContext();
                    baseEntity = ClientObjectManager.FindEntity<SpawnObjectMessage>(Definitions);
                    definition = Definitions.FirstOrDefault(ClientObjectManager.DelegateCache.ShapeFilterD ?? (ClientObjectManager.DelegateCache.ShapeFilterD = new Func<NetMessage, bool>(ClientObjectManager.DelegateCache.Instance.FilterShapeD))) as SettingsUpdateMessage;
                    if (baseEntity == null)
                    {
                        throw new Exception("_Wind" + ObjectId);
                    }
                    // An object id beyond the client library length ends the loader quietly, with
                    // nothing spawned or registered.
                    if (Manager.ClientObjectLibrary.Length < (long)baseEntity.ObjectId)
                    {
                        return false;
                    }
                    captured.Target = null;
                    // With an enabled context the model loads synchronously and execution falls
                    // through to the spawn in this same call.
                    if (Context != null && Context.IsEnabled)
                    {
                        captured.Target = Manager.LoadClientObject((int)baseEntity.ObjectId, baseEntity.Prefab);
                    }
                    else
                    {
                        // The yielded value is handed to the caller running the coroutine;
                        // OnObjectLoaded fills captured.Target before MoveNext is called again in
                        // state 1.
                        current = Manager.LoadClientObjectAsync((int)baseEntity.ObjectId, baseEntity.Prefab, new Action<GameObject>(captured.OnObjectLoaded));
                        state = 1;
                        return true;
                    }
                    break;
                case 1:
                    state = -1;
                    break;
                default:
                    return false;
            }
            // A failed load falls back to the missing-object model so the object still appears and
            // can be registered.
            if (captured.Target == null)
            {
                Debug.LogError("_RealTimeMaskBand" + baseEntity.ObjectId);
                captured.Target = Manager.LoadMissingObject();
            }
            GameObject i = Manager.objectPool.Spawn(ObjectId, captured.Target, null);
            i.name = string.Concat(new object[]
            {
                "All Names: ",
                ObjectId,
                "name",
                baseEntity.ObjectName
            });
            i.layer = 0;
            ClientObject clientObject = i.GetComponent<ClientObject>();
            // Without a ClientObject component the object stays spawned but is never registered in
            // ObjectsById, so a later announcement for the same id runs this loader again.
            if (clientObject == null)
            {
                Debug.LogError("Gameplay.IGSPurchaseItem" + baseEntity.ObjectId);
                return false;
            }
            clientObject.ClientId = (int)baseEntity.ObjectId;
            clientObject.CustomObjectLibrary = baseEntity.Prefab;
            DynamicObject dynamicObject = i.GetComponent<DynamicObject>();
            if (dynamicObject == null)
            {
                // Only a mobile spawned under an enabled context becomes the local player; the two
                // context-bound branches start with interaction blocked, while a mobile spawned
                // with no context does not.
                if (clientObject is Mobile)
                {
                    if (Context != null)
                    {
                        if (Context.IsEnabled)
                        {
                            LocalPlayer localPlayer = i.AddComponent<LocalPlayer>();
                            GameObjectSingleton<ApplicationController>.Instance.Player = localPlayer;
                            Manager.mobileInstances.Add(localPlayer);
                            localPlayer.InteractionBlocked = true;
                            i.tag = "Official";
                            dynamicObject = localPlayer;
                        }
                        else
                        {
                            MobileInstance mobileInstance = i.AddComponent<MobileInstance>();
                            Manager.mobileInstances.Add(mobileInstance);
                            mobileInstance.InteractionBlocked = true;
                            i.tag = "Official";
                            dynamicObject = mobileInstance;
                        }
                    }
                    else
                    {
                        MobileInstance mobileInstance2 = i.AddComponent<MobileInstance>();
                        Manager.mobileInstances.Add(mobileInstance2);
                        dynamicObject = mobileInstance2;
                    }
                }
                else if (clientObject is DoorObject)
                {
                    dynamicObject = i.AddComponent<DoorInstance>();
                }
                else if (definition != null)
                {
                    // flag marks a destructible object by the presence of the setting, whatever
                    // its value; flag2 is read from the setting's bool value.
                    bool flag = false;
                    bool flag2 = false;
                    foreach (SettingEntry entry in definition.Settings)
                    {
                        if (entry.Name == "trotleft")
                        {
                            flag = true;
                        }
                        if (entry.Name == "Checking for remote service!")
                        {
                            // The cast throws if a setting with this name is not a
                            // BoolSettingEntry.
                            flag2 = ((BoolSettingEntry)entry).BoolValue;
                        }
                    }
                    if (flag)
                    {
                        dynamicObject = i.AddComponent<DestructibleInstance>();
                    }
                    else if (!flag2)
                    {
                        dynamicObject = i.AddComponent<DynamicObject>();
                    }
                    else
                    {
                        dynamicObject = i.AddComponent<DynamicObject>();
                    }
                }
                else
                {
                    dynamicObject = i.AddComponent<DynamicObject>();
                }
            }
            else
            {
                // An existing DynamicObject is reused; only a MobileInstance among them joins the
                // mobile list.
                MobileInstance mobileInstance3 = dynamicObject as MobileInstance;
                if (mobileInstance3 != null)
                {
                    Manager.mobileInstances.Add(mobileInstance3);
                }
            }
            Manager.DynamicObjects2.Add(dynamicObject);
            Manager.dynamicObjects.Add(dynamicObject);
            dynamicObject.ObjectId = ObjectId;
            dynamicObject.Initialize(ObjectId, Definitions);
            string objectProperty = dynamicObject.GetObjectProperty<string>("dropAction ");
            // The property overrides the announced name unless it is null or equals the sentinel
            // value.
            if (objectProperty != null && objectProperty != "LOW")
            {
                dynamicObject.SetDisplayName(objectProperty);
            }
            else
            {
                dynamicObject.SetDisplayName(baseEntity.ObjectName);
            }
            if (!string.IsNullOrEmpty(baseEntity.Prefab))
            {
                ClientObjectManager.AssetBundleShaderReplacement(((Component)dynamicObject).gameObject);
            }
            // Registration comes last, so the already-registered check above only matches objects
            // that reached this point.
            Manager.ObjectsById[ObjectId] = i;
            // Clears the per-run references so the finished loader holds no spawned data.
            captured = null;
            baseEntity = null;
            definition = null;
            return false;
        }

        public void Reset()
        {
            // Reset is unsupported; a new loader is needed for another run.
            throw new NotSupportedException();
        }
    }
}

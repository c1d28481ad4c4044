/*
 * Builds the client's scene objects from a batch of network messages that describe one server
 * object. If the id is already known, CreateObject only replays a blocked move for the local
 * player. Otherwise it instantiates a prefab, falling back to a placeholder, and picks a
 * DynamicObject component by the ClientObject kind and the settings sent. It then adds the object
 * to both object lists, initializes it with the packets and records it in ObjectsById. The static
 * helpers rebind renderer shaders by name and pick a message by its exact type, and
 * GetTopLevelObject walks container ids up to the outermost object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using CoreUtil.ShardEngineMath;
using CoreUtil;

public partial class ClientObjectManager : MonoBehaviour
{
    void CreateObject(ulong objectId, NamedFlag snapshot, NetMessage[] packets)
    {
        MobileStateMessage playerBlockedMovePacket;
        
        // A known id is never spawned again; for the local player the batch is used only as a
        // position and speed correction.
        if (ObjectsById.ContainsKey(objectId))
        {
            if (ApplicationController.Instance.Player != null && ApplicationController.Instance.Player.ObjectId == objectId)
            {
                // Uses an `is` test, so subclasses of MobileStateMessage also match, unlike
                // FindEntity's exact-type check.
                playerBlockedMovePacket = ((IEnumerable<NetMessage>)packets).FirstOrDefault(v => v is MobileStateMessage) as MobileStateMessage;

                //  Apply blocked move
                ApplicationController.Instance.Player.HandleBlockedMove(playerBlockedMovePacket.Position, (float)playerBlockedMovePacket.Speed, playerBlockedMovePacket.Timestamp);
            }
        }
        else
        {
            SpawnObjectMessage clientEntityPacket = FindEntity<SpawnObjectMessage>(packets);
            SettingsUpdateMessage peerEntityRegistrationPacket = ((IEnumerable<NetMessage>)packets).FirstOrDefault(v => v is SettingsUpdateMessage) as SettingsUpdateMessage;

            // A batch without a SpawnObjectMessage cannot be built, so this throws rather than
            // returning quietly.
            if (clientEntityPacket == null)
            {
                throw new Exception("[ClientObjectManager::CreateObject] Create object request missing base entity ObjectId: " + objectId);
            }

            // Ids past the library length are skipped without any log; with a library of length
            // 10, ObjectId 11 returns here while ObjectId 10 goes on.
            if (ClientObjectLibrary.Length < (long)clientEntityPacket.ObjectId)
            {
                return;
            }

            GameObject gameObject = null;
            GameObject prefab = LoadClientObject((int)clientEntityPacket.ObjectId, clientEntityPacket.Prefab);

            if (prefab == null)
            {
                Debug.LogError("Missing client Object ID: " + clientEntityPacket.ObjectId);
                // Keeps creation going with a placeholder model, so the object still gets an id, a
                // name and its state.
                prefab = LoadMissingObject();
            }

            gameObject = (GameObject)Instantiate(prefab, Vector3.zero, default(Quaternion));
            gameObject.name = "Object" + objectId + "-" + clientEntityPacket.ObjectName;
            gameObject.layer = 0;
            
            ClientObject clientObject = gameObject.GetComponent<ClientObject>();

            // Returning here comes before any registration, so the object never reaches
            // ObjectsById or either object list.
            if (clientObject == null)
            {
                Debug.LogError("Client Object missing ClientObject componenet ID: " + clientEntityPacket.ObjectId);
                return;
            }

            clientObject.ClientId = (int)clientEntityPacket.ObjectId;
            clientObject.CustomObjectLibrary = clientEntityPacket.Prefab;

            DynamicObject dynamicObject;

            if (clientObject is Mobile)
            {
                MobileInstance instance;

                // A non-null snapshot marks a player mobile; IsEnabled picks the local player, who
                // becomes ApplicationController.Instance.Player and is handed to the transparency
                // controller.
                if (snapshot != null)
                {
                    if (snapshot.IsEnabled)
                    {
                        LocalPlayer local = gameObject.AddComponent<LocalPlayer>();
                        ApplicationController.Instance.Player = local;
                        InputController.Instance.GetComponent<ObjectTransparencyController>().Initialize(local);
                        instance = local;

                        mobileInstances.Add(instance);
                    }
                    else
                    {
                        instance = gameObject.AddComponent<MobileInstance>();
                        mobileInstances.Add(instance);
                    }

                    // Both player branches, local and remote, block interaction and take the
                    // "Player" tag; non-player mobiles get neither.
                    instance.InteractionBlocked = true;
                    gameObject.tag = "Player";
                }
                else
                {
                    instance = gameObject.AddComponent<MobileInstance>();
                    mobileInstances.Add(instance);
                }

                dynamicObject = instance;
            }
            else if (clientObject is DoorObject)
            {
                dynamicObject = gameObject.AddComponent<DoorInstance>();
            }
            else if (peerEntityRegistrationPacket != null)
            {
                // Any setting named "IsDestroyed", whatever its value, selects
                // DestructibleInstance.
                bool destructible = peerEntityRegistrationPacket.Settings.Any(c => c.Name == "IsDestroyed");
                if (destructible)
                {
                    dynamicObject = gameObject.AddComponent<DestructibleInstance>();
                }
                else
                {
                    dynamicObject = gameObject.AddComponent<DynamicObject>();
                }
            }
            else
            {
                dynamicObject = gameObject.AddComponent<DynamicObject>();
            }

            DynamicObjects2.Add(dynamicObject);
            dynamicObjects.Add(dynamicObject);

            dynamicObject.ObjectId = objectId;
            // ObjectId is assigned before Initialize, which also receives the id and the full
            // packet batch.
            dynamicObject.Initialize(objectId, packets);

            // A non-empty DisplayName property wins; a null or empty one falls back to the spawn
            // message's ObjectName.
            string str = dynamicObject.GetObjectProperty<string>("DisplayName");
            if (str != null && str != "")
            {
                dynamicObject.SetDisplayName(str);
            }
            else
            {
                dynamicObject.SetDisplayName(clientEntityPacket.ObjectName);
            }

            // Shader rebinding runs only for objects whose spawn message names a custom prefab.
            if (!string.IsNullOrEmpty(clientEntityPacket.Prefab))
            {
                AssetBundleShaderReplacement(dynamicObject.gameObject);
            }

            // The map entry is written last, so the guard at the top only ever sees objects that
            // got through creation.
            ObjectsById[objectId] = gameObject;
            UnityEngine.Debug.Log("CREATE OBJECT " + dynamicObject.DisplayName + " " + gameObject.transform.localPosition.ToString());
        }
    }

    public static void AssetBundleShaderReplacement(GameObject obj)
    {
        Renderer[] components = obj.GetComponentsInChildren<Renderer>();

        if (components == null)
        {
            return;
        }

        for (int i = 0; i < components.Length; i++)
        {
            if (components[i].sharedMaterial != null)
            {
                // Reassigns each shared material's shader to the one Shader.Find returns for the
                // same name, which changes every renderer that shares that material.
                components[i].sharedMaterial.shader = Shader.Find(components[i].sharedMaterial.shader.name);
            }
        }
    }

    internal static T FindEntity<T>(NetMessage[] packets) where T : NetMessage
    {
        if (packets != null)
        {
            // The match is by exact type, so a subclass of T is not returned; a null array gives
            // null.
            return (T)packets.FirstOrDefault(packet => packet.GetType() == typeof(T));
        }
        return default(T);
    }

    public DynamicObject GetTopLevelObject(DynamicObject dynamicObject)
    {
        DynamicObject instance1 = dynamicObject;
        // A ContainerId of 0 means no container. For A inside B inside C, the loop goes A to B to
        // C and returns C. If a container id cannot be found, it returns the last object it
        // reached.
        while (instance1.ContainerId != 0UL)
        {
            DynamicObject instance2 = this.GetDynamicObjectById(instance1.ContainerId);
            if (!((UnityEngine.Object)instance2 != (UnityEngine.Object)null))
                break;
            instance1 = instance2;
        }
        return instance1;
    }

}

/*
 * Applies per-object network updates, loads static collision data for the current region and
 * pushes permanent object visual states into the scene. ProcessComponentUpdates finds the object
 * by ID and hands each message to the handler registered for its exact runtime type in
 * ProcessorsByType. SetPermanentObjectState updates both the live object and the cached state
 * table.
 */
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
    public static readonly int c_MISSING_OBJECT_ASSET_ID = 2329;

    private static ClientObjectManager instance = null;

    private void ProcessMobilePositionUpdate(DynamicObject dynamicObject, NetMessage componentData)
    {
        // The cast comes before the mobile check, so a message of another type throws
        // InvalidCastException.
        MobileStateMessage mobilePositionData = (MobileStateMessage)componentData;
        MobileInstance mobileInstance = dynamicObject as MobileInstance;
        if (mobileInstance == null)
        {
            throw new Exception("[ClientObjectManager::ProcessMobilePositionUpdate] Recieved mobile position update for non mobile object. ObjectId: " + dynamicObject.ObjectId);
        }

        // Equipped mobiles only get a position update, with the message speed passed as the Y
        // component of the vector.
        if (mobileInstance.IsEquipped)
        {
            UpdateObjectPosition(dynamicObject, mobilePositionData.Position, new ShardEngineMath.Vec3(0, mobilePositionData.Speed, 0), 0, false, false);
        }
        else
        {
            mobileInstance.UpdateMobileState(mobilePositionData.MovementType, mobilePositionData.FrozenState);

            // A mountable mobile that is standing still ignores its waypoints and falls through to
            // the grounded branch.
            if (mobilePositionData.Waypoints != null && mobilePositionData.Waypoints.Length > 0 && (!mobileInstance.IsMountable || mobilePositionData.IsMoving))
            {
                mobileInstance.HandleMobileMove(mobilePositionData.Waypoints.Select(x => PositionConverter.ConvertToClientPos(x, false)), mobilePositionData.TurnRate, mobilePositionData.Position);
            }
            else if (mobilePositionData.IsGrounded)
            {
                // If the mobile is neither moving by waypoints nor grounded, only the state update
                // above applies.
                mobileInstance.HandleBlockedMove(mobilePositionData.Position, (float)mobilePositionData.Speed, mobilePositionData.Timestamp);
            }
        }
    }

    public void LoadStaticCollisionData(string mapName)
    {
        TextAsset textAsset = null;
        // Collision data from the loaded bundle is used first, and a region-named Resources asset
        // is the fallback.
        if (ApplicationController.Instance.CurrentBundle != null)
        {
            textAsset = MapData.Instance.StaticCollisionData;
        }

        if (textAsset == null)
        {
            textAsset = (TextAsset)Resources.Load("MapData/" + ApplicationController.Instance.CurrentRegion + "StaticCollisionData");
        }


        // If neither source yields an asset, no collision data is loaded and no error is raised.
        if (textAsset != null)
        {
            MemoryStream memStream = new MemoryStream(textAsset.bytes);
            CollisionPathMap.LoadStaticCollisionData(memStream, null);
        }
    }

    private void ProcessComponentUpdates(ulong objectId, NetMessage[] changedCompData)
    {
        var dynamicObject = GetDynamicObjectById(objectId);
        // Updates for object IDs that are not known here are dropped.
        if (dynamicObject == null)
        {
            return;
        }

        foreach (NetMessage clientData in changedCompData)
        {
            Type componentDataType = clientData.GetType();
            // The lookup matches the exact runtime type, so a message type without its own entry
            // is skipped even if a base type has one.
            if (ProcessorsByType.ContainsKey(componentDataType))
            {
                ProcessorsByType[componentDataType](dynamicObject, clientData);
            }
        }
    }

    public void SetPermanentObjectState(int PermanentID, byte State)
    {
        ClientObject instance;
        if (Instance.PermanentObjectLookup.TryGetValue(PermanentID, out instance))
        {
            if (instance != null)
            {
                // With false, components on inactive children are left out.
                IVisualStateTarget[] logicTree = instance.GetComponentsInChildren<IVisualStateTarget>(false);

                // SendMessage is the fallback for objects without IVisualStateTarget components.
                if (logicTree.Length == 0)
                {
                    instance.gameObject.SendMessage("SetVisualState", State, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    foreach (var logic in logicTree)
                    {
                        logic.UpdateVisualState(State);
                    }
                }
            }
        }

        // Only IDs already in the cache are updated, and new IDs are not added.
        if (permanentObjectStates != null && permanentObjectStates.ContainsKey((uint)PermanentID))
        {
            permanentObjectStates[(uint)PermanentID] = State;
        }

    }
}

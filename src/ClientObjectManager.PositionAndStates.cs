/*
 * Applies server updates to client objects. UpdateObjectPosition places a dynamic object in a
 * container, in the player's carry slot or in the world. It also syncs the object's equipped flag,
 * render layer, collision entries and dynamicObjects membership, and plays pickup and drop sounds.
 * Shared property updates are written only where values differ, with one tooltip refresh at the
 * end. Permanent object states live in a dictionary keyed by object id:
 * InitializePermanentObjectStates rebuilds it from map XML and then applies server states, and
 * ResetPemanentObjectStates returns nonzero entries to zero, driving visuals the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ShardsXML;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using CoreUtil;

public partial class ClientObjectManager : MonoBehaviour {

    /// <summary>
    /// Searches the scene on first access and caches the result; while no manager exists it returns
    /// null and searches again on every call.
    /// </summary>
    public static ClientObjectManager Instance {
        get {
            if(instance == null) {
                instance = FindObjectOfType<ClientObjectManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// NewDynamicObject.ContainerId and IsEquipped are only overwritten near the end, so every
    /// comparison before that point is against the previous container and equipped flag.
    /// </summary>
    public void UpdateObjectPosition(DynamicObject NewDynamicObject, ShardEngineMath.Vec3 pos, ShardEngineMath.Vec3 rot, ulong containerId, bool equippedState, bool forceUpdate) {
        bool state_change = false;

        // Captured before any reparenting so later steps can detect what changed; oldPosition
        // decides whether a world object moved.
        bool wasEquipped = NewDynamicObject.IsEquipped;
        Vector3 oldPosition = NewDynamicObject.transform.position;
        DynamicObject heldObject = GetCarriedObject();
        
        //ground object pickup and drop situation
        if(heldObject != null && NewDynamicObject.ObjectId == heldObject.ObjectId) {
            // The carried object being sent somewhere other than the player, or being equipped,
            // counts as a drop; state_change triggers the drop sound and layer reset further down.
            if (containerId != GameObjectSingleton<ApplicationController>.Instance.Player.ObjectId || equippedState) {
                state_change = true;
                NewDynamicObject.SetRendererLayerRecursively(PositionConverter.WorldObjectLayer);
            }
        }

        if(NewDynamicObject.IsEquipped) {
            // Unequips from the old holder when the server no longer reports it equipped or the
            // container differs; ContainerId still names the old holder here.
            if(!equippedState || NewDynamicObject.ContainerId != containerId) {
                MobileInstance old = GetMobileObjectById(NewDynamicObject.ContainerId);
                if(old != null) {
                    old.UnequipObject(NewDynamicObject.ObjectId);
                }
                NewDynamicObject.IsEquipped = false;
            }
        }

        if(containerId != 0) {

            //container changed or carrier changed
            if(NewDynamicObject.ContainerId != containerId || wasEquipped != equippedState) {
                MobileInstance holder = GameObjectSingleton<ApplicationController>.Instance.Player;
                // Going unequipped to the player means carrying: the object sits at the CarrySlot
                // origin on the carried layer, and mouse-over is cleared.
                if(holder != null && containerId == holder.ObjectId && !equippedState) {
                    NewDynamicObject.PlaySoundWithIdentifierAtLoc("Pickup", 0f, "", true, null);
                    NewDynamicObject.transform.parent = CarrySlot;
                    NewDynamicObject.transform.localPosition = Vector3.zero;
                    NewDynamicObject.SetRendererLayerRecursively(PositionConverter.CarriedObjectLayer);
                    InputController.Instance.ObjectPicker.ClearMouseOverObject();
                }
                else {
                    GameObject newContainer = GetObjectById(containerId);
                    if(newContainer != null) {
                        ContainerObject contInstance = newContainer.GetComponent<ContainerObject>();
                        // Any object used as a container gets a ContainerObject component added on
                        // demand.
                        if(contInstance == null) {
                            contInstance = newContainer.AddComponent<ContainerObject>();
                        }
                        contInstance.PutObjectInContainer(NewDynamicObject, PositionConverter.CreateFromVec3(pos), PositionConverter.CreateFromVec3(rot));
                        if(equippedState) {
                            contInstance.GetComponent<MobileInstance>().EquipObject(NewDynamicObject.GetComponent<EquipmentObject>());
                            NewDynamicObject.IsEquipped = true;
                        }
                    }
                    else {
                        Debug.LogError("Failed to find container " + containerId + " for object " + NewDynamicObject.ObjectId + " with name " + NewDynamicObject.DisplayName);
                    }
                }
            }
            else {
                NewDynamicObject.transform.localPosition = PositionConverter.CreateFromVec3(pos);
            }
        }
        else {

            // World placement detaches the object, then picks a layer by casting down: a ground
            // hit gives GroundObjectLayer, a miss gives WorldObjectLayer, and objects with an
            // interior keep their layer.
            NewDynamicObject.transform.parent = null;
            NewDynamicObject.SetPosition(pos, true);
            if(!NewDynamicObject.HasInterior()) {
                RaycastHit hit;
                if(PositionConverter.RaycastDown(NewDynamicObject.transform.position, PositionConverter.GroundRaycastMask, out hit)) {
                    NewDynamicObject.SetRendererLayerRecursively(PositionConverter.GroundObjectLayer);
                }
                else {
                    NewDynamicObject.SetRendererLayerRecursively(PositionConverter.WorldObjectLayer);
                }
            }
            NewDynamicObject.transform.localRotation = Quaternion.Euler(rot.X, rot.Y, rot.Z);
        }

        // With containerId 0, collision entries are added when forced or when the object left a
        // container, without clearing first.
        if(containerId == 0 && (forceUpdate || NewDynamicObject.ContainerId != 0)) {
            AddCollisionEntriesFromServerBounds(NewDynamicObject);
        }
        else if(!forceUpdate && containerId != 0 && NewDynamicObject.ContainerId == 0) {
            ClearCollisionEntriesForObject(NewDynamicObject);
        }
        else if(!forceUpdate && containerId == 0 && NewDynamicObject.ContainerId == 0 && oldPosition != NewDynamicObject.transform.position) {
            ClearCollisionEntriesForObject(NewDynamicObject);
            AddCollisionEntriesFromServerBounds(NewDynamicObject);
        }
        else if(!forceUpdate && NewDynamicObject.ContainerId != 0 && NewDynamicObject.ContainerId != containerId) {
            GameObject oldContainerObj = GetObjectById(NewDynamicObject.ContainerId);
            if(oldContainerObj != null) {
                ContainerObject oldContainer = oldContainerObj.GetComponent<ContainerObject>();
                if(oldContainer != null) {
                    oldContainer.RemoveObjectFromContainer(NewDynamicObject);
                }
            }
        }
        
        if(state_change) {
            // A drop into the world ends on WorldObjectLayer, replacing whatever the raycast chose
            // above.
            if(containerId == 0) {
                NewDynamicObject.SetRendererLayerRecursively(PositionConverter.WorldObjectLayer);
            }
            NewDynamicObject.PlaySoundWithIdentifierAtLoc("Drop", 0f, "", true, null);
        }

        NewDynamicObject.RefreshShaderProperties();

        // The new container and equipped flag are committed only after all comparisons above have
        // used the old values.
        ulong oldContainerID = NewDynamicObject.ContainerId;
        NewDynamicObject.ContainerId = containerId;
        NewDynamicObject.IsEquipped = equippedState;

        // dynamicObjects tracks objects with containerId 0; the Contains check keeps repeated
        // world updates from adding duplicates.
        if (oldContainerID != containerId) { 
            if (containerId == 0) {
                if (!dynamicObjects.Contains(NewDynamicObject)) { dynamicObjects.Add(NewDynamicObject); }
            }
            else if(containerId != 0) {
                dynamicObjects.Remove(NewDynamicObject);
            }
        }
    }

    public ClientObject GetClientObjectById(ulong loadedObjectID) {
        GameObject res = GetObjectById(loadedObjectID);
        if(res != null) {
            ClientObject newComp = res.GetComponent<ClientObject>();
            // Returns null when no object exists, it has no ClientObject, or its dynamic instance
            // is pending destroy; ClientObjects without a dynamic instance are returned.
            if(newComp != null && (newComp.DynamicInst == null || !newComp.DynamicInst.PendingDestroy)) {
                return newComp;
            }
        }
        return null;
    }

    private void ProcessSharedPropertyUpdate(DynamicObject to, NetMessage obj) {
        // The message is cast directly, so any other NetMessage type throws here.
        SettingsUpdateMessage update = (SettingsUpdateMessage)obj;
        Dictionary<string, object> dictionary = ConvertToClientProps(update.Settings);

        bool refresh = false;
        foreach(KeyValuePair<string, object> keyValuePair in dictionary) {
            object currentPropVal = to.GetObjectProperty(keyValuePair.Key);
            // Equals comparison skips unchanged keys, so change callbacks fire and the tooltip
            // refreshes only for real differences.
            if(!currentPropVal.Equals(keyValuePair.Value)) {
                to.SetObjectProperty(keyValuePair.Key, keyValuePair.Value);

                to.OnObjectPropertyChanged(keyValuePair.Key, keyValuePair.Value);
                refresh = true;
            }
        }
        if(refresh) {
            to.RefreshTooltip();
        }
    }

    public void OpenContainer(ulong contID) {
        // Opening runs as a coroutine, so it completes over later frames rather than before this
        // returns.
        StartCoroutine(TheShotInTheDarkness(contID));
    }

    public void ResetPemanentObjectStates() {
        
        Debug.Log("[ResettingPermanentObjectStates] PermanentObjectCount: " + PermanentObjectLookup.Count);
        
        // Keys are copied to an array because the loop writes into permanentObjectStates, which
        // would invalidate a live key enumeration.
        uint[] m_objectIds = permanentObjectStates.Keys.ToArray();

        for( int i = 0 ; i < m_objectIds.Length ; ++i ) {
            uint objectId = m_objectIds[ i ];

            // Only nonzero states are reset; an id whose object is not loaded is still set to zero
            // without any visual update.
            if( permanentObjectStates[ objectId ] != 0) {
                if(Instance.PermanentObjectLookup.TryGetValue((int)objectId, out ClientObject po)) {

                    // IVisualStateTarget components take priority; with none, SendMessage with
                    // DontRequireReceiver tries SetVisualState and stays silent if nothing handles
                    // it.
                    IVisualStateTarget[] kol = po.GetComponentsInChildren<IVisualStateTarget>();
                    if(kol.Length != 0) {
                        foreach(IVisualStateTarget component in kol) {
                            component.UpdateVisualState(0);
                        }
                    }
                    else {
                        po.gameObject.SendMessage("SetVisualState", ((byte)0), SendMessageOptions.DontRequireReceiver);
                    }
                }

                permanentObjectStates[(uint)objectId] = 0;
            }
        }
    }

    internal void InitializePermanentObjectStates(ItemSlot[] states) {
        TextAsset permanentObjectsData = null;
        // Map data from the loaded bundle is preferred, falling back to a Resources asset named
        // from the current region.
        if(GameObjectSingleton<ApplicationController>.Instance.CurrentBundle != null) {
            permanentObjectsData = MapData.Instance.PermanentObjectsData;
        }
        if(permanentObjectsData == null) {
            permanentObjectsData = (TextAsset)Resources.Load("MapData/" + GameObjectSingleton<ApplicationController>.Instance.CurrentRegion + "PermanentObjects");
        }

        if(permanentObjectsData != null) {
            MemoryStream stream = new MemoryStream(permanentObjectsData.bytes);
            XmlSerializer serializer = new XmlSerializer(typeof(ShardsXML.SeedObject.WorldTemplateObjects));
            // DTD processing is prohibited and no resolver is set, so the XML cannot pull in
            // external entities or documents.
            XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using(XmlReader reader = XmlReader.Create(stream, readerSettings)) {
                ShardsXML.SeedObject.WorldTemplateObjects templates = serializer.Deserialize(reader) as ShardsXML.SeedObject.WorldTemplateObjects;
                // The dictionary is replaced entirely, keeping only items matching IsStaticObject;
                // ToDictionary throws if two items yield the same id.
                permanentObjectStates = ((object[])templates.Items)
                    .Where(DelegateCache.Instance.IsStaticObject)
                    .ToDictionary(DelegateCache.Instance.GetStaticObjectId, DelegateCache.Instance.ZeroByteConstant);
            }

            // Each ItemSlot's Count is the state byte. For Id 42 with Count 3, a loaded object 42
            // gets visual state 3 and permanentObjectStates[42] becomes 3; a zero state is stored
            // but not pushed to visuals, and ids absent from the XML are added.
            if(states != null) {
                for(int i = 0; i < states.Length; i++) {
                    uint obId = states[i].Id;
                    byte newState = states[i].Count;
                    if(newState != 0 && PermanentObjectLookup.TryGetValue((int)obId, out ClientObject po)) {
                        IVisualStateTarget[] kol = po.GetComponentsInChildren<IVisualStateTarget>();
                        if(kol.Length != 0) {
                            foreach(IVisualStateTarget component in kol) {
                                component.UpdateVisualState(newState);
                            }
                        }
                        else {
                            po.gameObject.SendMessage("SetVisualState", newState, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    permanentObjectStates[obId] = newState;
                }
            }
        }
        else {
            Debug.LogWarning("[InitializePermanentObjectStates] Map has no client side permanent object data.");
        }

        // IsBusy is set whether or not permanent object data was found.
        IsBusy = true;
    }
}

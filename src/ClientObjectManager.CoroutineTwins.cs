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
    public IEnumerator WaitForObject(int PermanentOID, string MapName, Action<GameObject> CallBack) {
        return new ClientObjectLoader2(0) { Owner = this, Index = PermanentOID, AssetKey = MapName, OnLoaded = CallBack };
    }

    /// <summary>
    /// Walks up the ContainerId chain to the outermost object. It stops at container 0 or at a
    /// container that cannot be resolved, in which case the last resolved object is returned. A
    /// cycle in ContainerId would never end.
    /// </summary>
    public DynamicObject GetRoot(DynamicObject obj) {
        while(true) {
            if(obj.ContainerId == 0)
                break;
            
            var container = this.GetDynamicObjectById(obj.ContainerId);

            if(container == null)
                break;

            obj = container;
        }

        return obj;
    }

    private IEnumerator InitializeLocalStaticCollisionDataCoroutine() {
        return new LoadingSequence(0) { Owner = this };
    }

    public GameObject CreateDynamicObjectStub() {
        return CreateDynamicObjectStub(c_MISSING_OBJECT_ASSET_ID, null);
    }

    private IEnumerator LoadClientObject(ulong objectId, NamedFlag context, NetMessage[] definitions) {
        return new ClientObjectLoader(0) { Manager = this, ObjectId = objectId, Context = context, Definitions = definitions };
    }
}

/*
 * Recycles Unity GameObjects so callers can reuse deactivated instances instead of cloning a
 * prefab each time. PoolDestroy parks an object in two places: an ordered queue of every parked
 * object and a per-group list keyed by group ID. PoolInstantiate takes a parked object of the
 * requested group out of both, or else clones the prefab and tags the clone with its group. With a
 * nonzero limit, parking trims the queue back to the limit by destroying the oldest parked
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool2
{
    // poolSizeLimit = 0 means infinite pool size
    private int poolSizeLimit;
    /// <summary>
    /// Parked objects with the most recently parked first, so the tail holds the ones evicted
    /// first.
    /// </summary>
    private List<GameObject> assetQueue;
    /// <summary>
    /// Parked objects grouped by ID; a group's list is created on its first PoolDestroy and kept
    /// even after it empties.
    /// </summary>
    private Dictionary<ulong, List<GameObject>> groupLookup;

    public int RetainCount
    {
        get { return poolSizeLimit; }
    }

    public ObjectPool2(int _poolSizeLimit = 0)
    {
        poolSizeLimit = _poolSizeLimit;
        assetQueue = new List<GameObject>();
        groupLookup = new Dictionary<ulong, List<GameObject>>();
    }

    /// <summary>
    /// Destroys only parked objects; objects currently handed out are untouched.
    /// </summary>
    public void ClearPool()
    {
        foreach (GameObject asset in assetQueue)
        {
            if (asset != null)
            {
                Object.Destroy(asset);
            }
        }

        assetQueue.Clear();
        groupLookup.Clear();
    }

    public void PrintDebugInfo()
    {
        string debugText = "";
        debugText += "POOL CONTAINER STACK DATA:\n";

        foreach (GameObject asset in assetQueue)
        {
            if (asset != null)
            {
                string assetInstanceData = "";
                assetInstanceData += "\tObject ID = " + asset.GetInstanceID();

                PoolGroupData data = asset.GetComponent<PoolGroupData>();
                if (data != null)
                {
                    assetInstanceData += " Group ID = " + data.groupID;
                }

                assetInstanceData += "\n";
                debugText += assetInstanceData;
            }
        }

        Debug.Log(debugText);
    }

    public GameObject PoolInstantiate(ulong groupID, GameObject prefabObject, Transform newParent = null)
    {
        return PoolInstantiate(Vector3.zero, Quaternion.identity, groupID, prefabObject, newParent);
    }

    /// <summary>
    /// Position and rotation are applied as local values, and SetParent with worldPositionStays
    /// false keeps them local to newParent. Without newParent, a reused object has no parent after
    /// PoolDestroy, so they act as world values.
    /// </summary>
    public GameObject PoolInstantiate(Vector3 position, Quaternion rotation, ulong groupID, GameObject prefabObject, Transform newParent = null)
    {
        GameObject resultObj = null;

        if (groupLookup.ContainsKey(groupID))
        {
            List<GameObject> groupList = groupLookup[groupID];
            if (groupList != null)
            {
                // Null entries, such as objects destroyed outside the pool, are skipped but left
                // in the list.
                foreach (GameObject asset in groupList)
                {
                    if (asset != null)
                    {
                        resultObj = asset;
                        break;
                    }
                }
                if (resultObj != null)
                {
                    groupList.Remove(resultObj);
                    assetQueue.Remove(resultObj);

                    Transform tmpTrans = resultObj.transform;
                    tmpTrans.localPosition = position;
                    tmpTrans.localRotation = rotation;

                    if (newParent != null)
                    {
                        tmpTrans.SetParent(newParent, false);
                    }

                    resultObj.SetActive(true);
                    return resultObj;
                }
            }
        }

        // Reached when the group is unknown or has no live parked object.
        resultObj = MakeClone(prefabObject, position, rotation, newParent, groupID);
        return resultObj;
    }

    /// <summary>
    /// The PoolGroupData carrying groupID is what the eviction loop in PoolDestroy reads to find a
    /// clone's group list.
    /// </summary>
    private GameObject MakeClone(GameObject prefabObject, Vector3 position, Quaternion rotation, Transform newParent, ulong groupID)
    {
        GameObject newObj = Object.Instantiate(prefabObject, position, rotation);
        PoolGroupData newData = newObj.AddComponent<PoolGroupData>();
        newData.groupID = groupID;

        if (newParent != null)
        {
            newObj.transform.SetParent(newParent, false);
        }

        return newObj;
    }

    public void PoolDestroy(ulong groupID, GameObject targetObject)
    {
        if (targetObject != null)
        {
            assetQueue.Insert(0, targetObject); // first object
            List<GameObject> groupList = null;
            if (groupLookup.ContainsKey(groupID))
            {
                groupList = groupLookup[groupID];
            }
            else
            {
                groupList = new List<GameObject>();
                groupLookup[groupID] = groupList;
            }
            groupList.Add(targetObject);

            // Detaching makes the parked object independent of its former parent, so destroying
            // that parent does not destroy it.
            targetObject.transform.parent = null;
            targetObject.SetActive(false);

            if (poolSizeLimit != 0 && assetQueue.Count > poolSizeLimit)
            {
                // i stays at poolSizeLimit because RemoveAt shifts later entries down. For
                // example, with a limit of 3 and a fourth object parked, index 3 holds the oldest
                // object, which is removed and destroyed, leaving 3.
                int i = poolSizeLimit;
                while (i < assetQueue.Count)
                {
                    GameObject asset = assetQueue[i];
                    // The group comes from the object's own PoolGroupData, not from this call's
                    // groupID argument.
                    PoolGroupData data = asset != null ? asset.GetComponent<PoolGroupData>() : null;
                    if (data != null)
                    {
                        ulong assetGroupID = data.groupID;
                        List<GameObject> assetGroupList = groupLookup[assetGroupID];
                        if (assetGroupList != null)
                        {
                            assetGroupList.Remove(asset);
                        }
                    }

                    assetQueue.RemoveAt(i);
                    Object.Destroy(asset);
                }
            }
        }
    }
}

/*
 * Resolves a prefab for one index as a hand-written coroutine and passes it to the OnLoaded
 * callback. A non-empty AssetKey selects a named library. Otherwise the path comes from the
 * owner's ClientObjectLibrary and is loaded synchronously into the shared cache, or asynchronously
 * when the cache is too short. The state, request and current fields carry progress between
 * MoveNext calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Optimized O(1) library for holding list of objects to spawn when on a particular scene.
/// Maps index of the preloaded library queries to an internal array reference to avoid making queries
/// against the Resources library as much as possible.
/// </summary>
public partial class ClientObjectManager : MonoBehaviour
{
    
#region ClientObjectManager
    private sealed partial class ClientObjectLoader2 : IEnumerator<object>, IEnumerator, IDisposable
    {
        /// <summary>
        /// State 0 is the first call and 1 resumes a pending async load. Returning false ends the
        /// coroutine once the result has been delivered.
        /// </summary>
        public bool MoveNext()
        {
            ClientObjectManager owner = Owner;
            switch (state)
            {
                case 0:
                    // Setting -1 first means a later call after completion hits default and
                    // delivers nothing again.
                    state = -1;
                    if (!string.IsNullOrEmpty(AssetKey))
                    {
                        Deliver(FindLibraryPrefab(owner));
                        return false;
                    }
                    // A missing, null or empty path delivers null without loading.
                    if (owner.ClientObjectLibrary.Length <= Index || owner.ClientObjectLibrary[Index] == null || owner.ClientObjectLibrary[Index] == "")
                    {
                        Deliver(null);
                        return false;
                    }
                    // With cache length 5, index 3 is loaded once and then reused, while index 7
                    // falls through to the async load.
                    if (owner.ClientObjectLibraryCache.Length > Index)
                    {
                        if (owner.ClientObjectLibraryCache[Index] == null)
                        {
                            owner.ClientObjectLibraryCache[Index] = Resources.Load(owner.ClientObjectLibrary[Index], typeof(GameObject)) as GameObject;
                        }
                        Deliver(owner.ClientObjectLibraryCache[Index]);
                        return false;
                    }
                    request = Resources.LoadAsync<GameObject>(owner.ClientObjectLibrary[Index]);
                    break;
                case 1:
                    state = -1;
                    break;
                default:
                    return false;
            }

            // Both cases reach here, so a finished request is handled even on the first call.
            if (!request.isDone)
            {
                current = new WaitForEndOfFrame();
                // The next MoveNext re-checks isDone after the frame ends.
                state = 1;
                return true;
            }

            GameObject loaded = request.asset as GameObject;
            if (loaded == null)
            {
                Debug.LogError("Failed to load client object at index " + Index);
                // A failed async load delivers the owner's fallback object instead of null.
                loaded = owner.LoadMissingObject();
            }
            Deliver(loaded);
            return false;
        }

        private GameObject FindLibraryPrefab(ClientObjectManager owner)
        {
            if (!owner.LibrariesByName.ContainsKey(AssetKey))
            {
                Debug.LogError("Unknown object library " + AssetKey + " requested for index " + Index);
                return null;
            }
            var prefabs = owner.LibrariesByName[AssetKey].ClientIdPrefabs;
            if (Index >= prefabs.Length)
            {
                Debug.LogError("Object library " + AssetKey + " has no entry at index " + Index);
                return null;
            }
            // An empty entry is only logged, so null is still returned.
            if (prefabs[Index] == null)
            {
                Debug.LogError("Object library " + AssetKey + " has an empty entry at index " + Index);
            }
            return prefabs[Index];
        }

        private void Deliver(GameObject result)
        {
            if (OnLoaded != null)
            {
                OnLoaded(result);
            }
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }
    }
#endregion
}

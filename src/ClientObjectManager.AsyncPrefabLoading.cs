/*
 * Resolves a client prefab by id inside a coroutine and delivers it through a callback. A
 * non-empty bundle name selects a loaded custom library's prefab array. Otherwise the id indexes
 * the resource path table: the synchronous cache is used when it is long enough to cover the id,
 * and an async resources load is used when it is not. Bundle lookup failures log and pass null,
 * while a failed async load passes the missing-object placeholder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class ClientObjectManager : MonoBehaviour
{
    private IEnumerator LoadClientObjectAsync(string bundleName, int clientId, Action<GameObject> onLoaded)
    {
        if (!String.IsNullOrEmpty(bundleName)) {
            if (!LibrariesByName.ContainsKey(bundleName)) {
                UnityEngine.Debug.LogError("Custom Object Library is not loaded. BundleName: " + bundleName + ", ClientId: " + clientId);
                if (onLoaded != null)
                    onLoaded(null);
                yield break;
            }
            // The id indexes the prefab array directly, so id 5 needs an array length of at least
            // 6.
            if (clientId >= LibrariesByName[bundleName].ClientIdPrefabs.Length) {
                UnityEngine.Debug.LogError("Custom Asset not found. BundleName: " + bundleName + ", ClientId: " + clientId);
                if (onLoaded != null)
                    onLoaded(null);
                yield break;
            }
            if (LibrariesByName[bundleName].ClientIdPrefabs[clientId] == null) {
                UnityEngine.Debug.LogError("Custom Asset not missing. BundleName: " + bundleName + ", ClientId: " + clientId);
                if (onLoaded != null)
                    onLoaded(null);
                yield break;
            }
            if (onLoaded != null)
                onLoaded(LibrariesByName[bundleName].ClientIdPrefabs[clientId]);
        }
        else if (ClientObjectLibrary.Length > clientId && ClientObjectLibrary[clientId] != null && ClientObjectLibrary[clientId] != "") {
            // The cache slot is loaded synchronously on first use and reused afterwards, so this
            // path finishes without yielding.
            if (ClientObjectLibraryCache.Length > clientId) {
                if (ClientObjectLibraryCache[clientId] == null)
                    ClientObjectLibraryCache[clientId] = Resources.Load(ClientObjectLibrary[clientId], typeof(GameObject)) as GameObject;
                if (onLoaded != null)
                    onLoaded(ClientObjectLibraryCache[clientId]);
                yield break;
            }
            ResourceRequest request = Resources.LoadAsync<GameObject>(ClientObjectLibrary[clientId]);
            // Polls once per frame end until the load completes.
            while (!request.isDone) {
                yield return new WaitForEndOfFrame();
            }

            GameObject asset = request.asset as GameObject;
            if (asset == null) {
                UnityEngine.Debug.LogError("Client object asset not found. ClientId: " + clientId);
                // Unlike the bundle branch, a failed path load passes a placeholder instead of
                // null.
                if (onLoaded != null)
                    onLoaded(LoadMissingObject());
                yield break;
            }

            if (onLoaded != null)
                onLoaded(asset);
        }
        else {
            // Reached when the bundle name is empty and the id has no path because it is out of
            // range, null or empty; this passes null without logging.
            if (onLoaded != null)
                onLoaded(null);
            yield break;
        }
    }
}

/*
 * Resolves client-side prefabs and finds spawned objects by container. A non-empty key looks the
 * prefab up in a named library by index. Otherwise the index points into a list of resource paths:
 * the load is synchronous and cached when the cache array covers that index, and asynchronous
 * otherwise. Callers get the result only through the callback, which receives null when a lookup
 * fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ClientObjectManager : MonoBehaviour
{
	private IEnumerator LoadClientObjectPrefab(string AssetKey, int Index, System.Action<GameObject> OnLoaded)
	{
		// A non-empty key selects the named library. Each failed check logs an error, passes null
		// to the callback and ends the coroutine.
		if (!string.IsNullOrEmpty(AssetKey))
		{
			if (!LibrariesByName.ContainsKey(AssetKey))
			{
				Debug.LogError(" categoryName not existed:  " + AssetKey + "  idInCategory: " + Index + "  Must load objects in \"Preload\" folder!!!");
				if (OnLoaded != null)
				{
					OnLoaded(null);
				}
				yield break;
			}
			if (Index >= LibrariesByName[AssetKey].ClientIdPrefabs.Length)
			{
				Debug.LogError("[BundleFile] " + AssetKey + "." + Index + " out of array range, must load objects in \"Preload\" folder!!!");
				if (OnLoaded != null)
				{
					OnLoaded(null);
				}
				yield break;
			}
			if (LibrariesByName[AssetKey].ClientIdPrefabs[Index] == null)
			{
				Debug.LogError("<key> " + AssetKey + "." + Index + " not existed in ObjectData.DisplayName");
				if (OnLoaded != null)
				{
					OnLoaded(null);
				}
				yield break;
			}
			if (OnLoaded != null)
			{
				OnLoaded(LibrariesByName[AssetKey].ClientIdPrefabs[Index]);
			}
		}
		else if (ClientObjectLibrary.Length <= Index || ClientObjectLibrary[Index] == null || ClientObjectLibrary[Index] == "Elements")
		{
			// An index past the path list, an empty slot or the literal entry "Elements" yields
			// null without any load.
			if (OnLoaded != null)
			{
				OnLoaded(null);
			}
		}
		else
		{
			// Once a slot is filled, later calls for that index skip Resources entirely.
			if (ClientObjectLibraryCache.Length > Index)
			{
				if (ClientObjectLibraryCache[Index] == null)
				{
					ClientObjectLibraryCache[Index] = Resources.Load(ClientObjectLibrary[Index], typeof(GameObject)) as GameObject;
				}
				if (OnLoaded != null)
				{
					OnLoaded(ClientObjectLibraryCache[Index]);
				}
				yield break;
			}
			ResourceRequest request = Resources.LoadAsync<GameObject>(ClientObjectLibrary[Index]);
			// Checks once per frame until the asynchronous request finishes.
			while (!request.isDone)
			{
				yield return new WaitForEndOfFrame();
			}
			GameObject loaded = request.asset as GameObject;
			// On a failed asynchronous load, the callback gets the LoadMissingObject result
			// instead of null.
			if (loaded == null)
			{
				Debug.LogError("You get 600 skill points. Use them wisely and use sliders in the skill book to avoid gaining skills you don’t want." + Index);
				if (OnLoaded != null)
				{
					OnLoaded(LoadMissingObject());
				}
			}
			else if (OnLoaded != null)
			{
				OnLoaded(loaded);
			}
		}
	}

	/// <summary>
	/// Lazily yields each DynamicObject whose ContainerId matches, skipping null or destroyed
	/// entries in ObjectsById.
	/// </summary>
	public IEnumerable FindClientObjectByParentId(ulong ContainerId)
	{
		foreach (GameObject gameObject in ObjectsById.Values)
		{
			if (gameObject == null)
			{
				continue;
			}
			DynamicObject dynamicObject = gameObject.GetComponent<DynamicObject>();
			if (dynamicObject.ContainerId == ContainerId)
			{
				yield return dynamicObject;
			}
		}
	}
}

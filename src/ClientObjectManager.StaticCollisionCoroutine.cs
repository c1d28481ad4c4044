/*
 * Loads static collision data for the current region, then waits until the end of the frame before
 * initializing custom libraries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MessageCore.RefpackCompression;
using UnityEngine.SceneManagement;
using C = CoreUtil.ShardEngineMath;



public partial class ClientObjectManager : MonoBehaviour
{
	/// <summary>
	/// Started as a coroutine by Start (ClientObjectManager.StartupAndLookups.cs).
	/// </summary>
	private IEnumerator InitializeLocalStaticCollisionDataCoroutine()
    {
        Debug.Log("[ClientObjectManager::Start] Loading Static Collision.");
        LoadStaticCollisionData(GameObjectSingleton<ApplicationController>.Instance.CurrentRegion);
        // Suspends the coroutine until the end of the current frame, so InitializeCustomLibraries
        // runs only after that frame finishes.
        yield return new WaitForEndOfFrame();
        InitializeCustomLibraries();
    }
}

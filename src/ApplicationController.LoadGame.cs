/*
 * Runs as a coroutine that loads the server's world additively and then fills the new scene with
 * the objects the game needs before play starts. It first waits for any custom bundles. It then
 * picks a build scene, or a scene inside a loaded bundle, and makes it the active scene. Next it
 * adds MapData, a camera rig merged with the scene's own camera, a ClientObjectManager, GameUI and
 * terrain components where these are missing. Finally it switches to the Game state, parks the
 * streamers, loads settings and tells the server the game is loaded.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using CoreUtil;
using EZCameraShake;
using HighlightingSystem;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public partial class ApplicationController : GameObjectSingleton<ApplicationController>
{
	/// <summary>
	/// Each error path shows a dialog and exits with yield break, leaving applicationState at
	/// Loading and GameLaunched unchanged.
	/// </summary>
	private IEnumerator LoadGame(string DisplayName)
	{
		GameCamera = null;
		IsExitingScene = false;
		applicationState = AppState.Loading;
		// Any region name that Unity cannot load as a build scene is treated as a scene that must
		// come from a loaded bundle.
		bool isPrefabLevel = !Application.CanStreamedLevelBeLoaded(currentRegion);
		if (CustomBundles != null)
		{
			StartCoroutine(CustomBundles.LoadCustomBundles());
			// The bundle coroutine runs on its own, and this loop polls it every 0.1 seconds to
			// copy its Phase onto the loading bar.
			while (!CustomBundles.IsReady)
			{
				LoadingUI.LoadingProgress = CustomBundles.Phase;
				LoadingUI.BottomText = "Loading Custom Assets (" + CustomBundles.BundleSuffix + ")";
				yield return new WaitForSeconds(0.1f);
			}
			LoadingUI.HideLoadingBar();
			yield return new WaitForSeconds(0.1f);
			// An entry with a non-null Label counts as a failed bundle, and only the first such
			// entry is reported.
			SceneRecord bundleInfo = CustomBundles.Entries.Values.FirstOrDefault((SceneRecord record) => record.Label != null);
			if (bundleInfo != null)
			{
				LoadingUI.Instance.ShowDialog("Error", "There was an error loading custom assets required for this server. (" + bundleInfo.Path + " , " + bundleInfo.Label + ")", "CustomAssets", "OnErrorConfirm");
				yield break;
			}
		}
		LoadingUI.BottomText = DisplayName;
		LoadingUI.LoadingProgress = 0f;
		string scenePathToLoad = currentRegion;
		if (isPrefabLevel)
		{
			if (bundleLoader.Entries.ContainsKey(currentRegion))
			{
				string[] scenePaths = bundleLoader.Entries[currentRegion].Bundle.GetAllScenePaths();
				if (scenePaths.Length == 0)
				{
					LoadingUI.Instance.ShowDialog("Error", "Custom asset bundle containing the world specified by the server does not contain any scenes. (" + currentRegion + ")", "CustomAsset2", "OnErrorConfirm");
					yield break;
				}
				for (int i = 0; i < scenePaths.Length; i++)
				{
					// The first scene whose file name contains the region wins, so region "Forest"
					// matches "Worlds/Forest_Night.unity". If nothing matches, scenePathToLoad
					// stays the bare region name.
					if (Path.GetFileNameWithoutExtension(scenePaths[i]).Contains(currentRegion))
					{
						scenePathToLoad = scenePaths[i];
						break;
					}
				}
			}
			else
			{
				LoadingUI.Instance.ShowDialog("Error", "No custom asset bundle was loaded containing the world specified by the server. (" + currentRegion + ")", "CustomAsset3", "OnErrorConfirm");
				yield break;
			}
		}
		else if (!Application.CanStreamedLevelBeLoaded(currentRegion))
		{
			LoadingUI.Instance.ShowDialog("Error", "There was an error loading the world specified by this server. (" + currentRegion + ")", "CustomAsset4", "OnErrorConfirm");
			yield break;
		}
		// Additive mode keeps the scenes that are already loaded, including the one holding this
		// controller.
		AsyncOperation asyncLevel = SceneManager.LoadSceneAsync(scenePathToLoad, LoadSceneMode.Additive);
		bool done = false;
		// The loop also stops once GameUI is set, so setup can begin before the load reports
		// isDone.
		while (!done && GameUI == null)
		{
			// Progress is capped at 0.9, and the bar only reaches that value after the setup
			// below.
			LoadingUI.LoadingProgress = Mathf.Min(0.9f, asyncLevel.progress);
			try
			{
				// Reading isDone inside try lets an exception from the load show a retry dialog
				// instead of ending the coroutine silently.
				done = asyncLevel.isDone;
			}
			catch (Exception)
			{
				LoadingUI.Instance.ShowDialog("Error", "There was an error loading the world specified by this server. Try again. (" + currentRegion + ")", "WorldLoad", "OnErrorConfirm");
				yield break;
			}
			yield return null;
		}
		LoadingUI.LoadingProgress = 0.9f;
		// Bundle scenes are looked up by the full path chosen above, while build scenes and a bundle
		// scene that no path matched are looked up by name, which is what was passed to the loader.
		Scene newLevel = ((!isPrefabLevel || scenePathToLoad == currentRegion) ? SceneManager.GetSceneByName(scenePathToLoad) : SceneManager.GetSceneByPath(scenePathToLoad));
		SceneManager.SetActiveScene(newLevel);
		// MapData is created when the scene has none, because the ClientObjectManager and GameUI
		// created below are parented to it.
		MapData mapData = UnityEngine.Object.FindObjectOfType<MapData>();
		if (mapData == null)
		{
			mapData = new GameObject
			{
				name = "MapData"
			}.AddComponent<MapData>();
		}
		// If the scene already contains an InputController, the camera prefab and the camera
		// merging below are skipped entirely.
		if (UnityEngine.Object.FindObjectOfType<InputController>() == null)
		{
			GameObject newCamera = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CameraPrefab"));
			newCamera.name = "CameraPrefab";
			GameObject[] mainCams = GameObject.FindGameObjectsWithTag("MainCamera");
			if (mainCams.Length != 0)
			{
				GameObject standardCamera = null;
				GameObject cameraPositionCamera = null;
				foreach (GameObject mainCam in mainCams)
				{
					// Of several root cameras the last one found wins, and the same holds for
					// cameras under CameraPosition.
					if (mainCam.transform.parent == null)
					{
						standardCamera = mainCam;
					}
					else if (mainCam.transform.parent.name == "CameraPosition")
					{
						cameraPositionCamera = mainCam;
					}
				}
				// A camera with no parent is moved to where the CameraPosition camera was, and it
				// takes that camera's highlighting, audio listener and shake; without a
				// CameraPosition camera nothing is moved.
				if (standardCamera != null && cameraPositionCamera != null && cameraPositionCamera != standardCamera)
				{
					standardCamera.transform.parent = cameraPositionCamera.transform.parent;
					standardCamera.transform.position = cameraPositionCamera.transform.position;
					standardCamera.transform.rotation = cameraPositionCamera.transform.rotation;
					if (standardCamera.GetComponent<HighlightingRenderer>() == null)
					{
						HighlightingRenderer coi = standardCamera.AddComponent<HighlightingRenderer>();
						HighlightingRenderer ncoi = cameraPositionCamera.GetComponent<HighlightingRenderer>();
						if (ncoi != null)
						{
							// The new highlighter copies these settings only when the old camera
							// had a HighlightingRenderer; otherwise it keeps its defaults.
							coi._zTest = ncoi._zTest;
							coi._downsampleFactor = ncoi._downsampleFactor;
							coi._iterations = ncoi._iterations;
							coi._blurMinSpread = ncoi._blurMinSpread;
							coi._blurFalloff = ncoi._blurFalloff;
						}
					}
					Transform FMODListener = cameraPositionCamera.transform.Find("FMODListener");
					if (FMODListener != null)
					{
						FMODListener.parent = standardCamera.transform;
					}
					if (standardCamera.GetComponent<CameraShaker>() == null)
					{
						CameraShaker cs = standardCamera.AddComponent<CameraShaker>();
						// The shaker moves position by 0.15 per axis but rotation at full
						// strength.
						cs.DefaultPosInfluence = new Vector3(0.15f, 0.15f, 0.15f);
						cs.DefaultRotInfluence = Vector3.one;
					}
					// Deactivating first stops the camera at once, because Destroy only takes
					// effect at the end of the frame.
					cameraPositionCamera.SetActive(false);
					UnityEngine.Object.Destroy(cameraPositionCamera);
					// The prefab's FlyCamera is given the scene camera's post-processing profile,
					// its fog colour and mode, and an AQUAS_Camera, so the fly view looks like the
					// game view.
					FlyCamera fc = newCamera.GetComponentInChildren<FlyCamera>();
					if (fc != null)
					{
						PostProcessingBehaviour pcb = standardCamera.GetComponent<PostProcessingBehaviour>();
						if (pcb != null)
						{
							PostProcessingBehaviour pcb2 = fc.gameObject.GetComponent<PostProcessingBehaviour>();
							if (pcb2 == null)
							{
								pcb2 = fc.gameObject.AddComponent<PostProcessingBehaviour>();
							}
							pcb2.profile = pcb.profile;
						}
						GlobalFog gfo = standardCamera.GetComponent<GlobalFog>();
						if (gfo != null)
						{
							GlobalFog gfo2 = fc.GetComponent<GlobalFog>();
							if (gfo2 != null)
							{
								gfo2.globalFogColor = gfo.globalFogColor;
								gfo2.fogMode = gfo.fogMode;
							}
						}
						if ((bool)standardCamera.GetComponent<AQUAS_Camera>() && fc.gameObject.GetComponent<AQUAS_Camera>() == null)
						{
							fc.gameObject.AddComponent<AQUAS_Camera>();
						}
					}
					// This is the only place GameCamera is set before the fallback lookup further
					// down.
					GameCamera = standardCamera.GetComponent<Camera>();
				}
			}
		}
		if (UnityEngine.Object.FindObjectOfType<ClientObjectManager>() == null)
		{
			GameObject sceneManager = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ClientObjectManager"));
			sceneManager.name = "ClientObjectManager";
			sceneManager.transform.parent = mapData.transform;
		}
		if (GameUI == null)
		{
			GameObject UIPrefab = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/GameUI"));
			UIPrefab.name = "GameUI";
			UIPrefab.transform.parent = mapData.transform;
			GameUI = UIPrefab.GetComponent<GameUI>();
		}
		Terrain[] terrains = UnityEngine.Object.FindObjectsOfType<Terrain>();
		foreach (Terrain t in terrains)
		{
			// Every terrain is moved to the "Terrain" layer, whatever layer it had, and is given a
			// MapDataTerrain if it has none.
			t.gameObject.layer = LayerMask.NameToLayer("Terrain");
			if (t.gameObject.GetComponent<MapDataTerrain>() == null)
			{
				t.gameObject.AddComponent<MapDataTerrain>();
			}
		}
		GameLaunched = true;
		applicationState = AppState.Game;
		RegionTransferInfo = null;
		// The streamers are stored in a field, made inactive and given the unload callback.
		streamers = UnityEngine.Object.FindObjectsOfType<Streamer>();
		foreach (Streamer x in streamers)
		{
			x.streamerActive = false;
			x.OnSceneUnloaded = OnSceneUnloaded;
		}
		GameObject DynamicObjects = GameObject.Find("DynamicObjects");
		if (DynamicObjects != null)
		{
			DynamicObjects.SetActive(false);
		}
		InputController = UnityEngine.Object.FindObjectOfType(typeof(InputController)) as InputController;
		if (GameCamera == null)
		{
			GameObject CenterEye = GameObject.Find("/CameraPrefab/CameraPosition/Main Camera");
			if ((bool)CenterEye && CenterEye.GetComponent<Camera>() != null)
			{
				GameCamera = CenterEye.GetComponent<Camera>();
			}
		}
		// Settings are loaded only after the scene objects exist, and the server is told the game
		// is loaded afterwards.
		LoadSettings();
		GameClient.SendGameLoaded();
		if (isPaused)
		{
			// If the game was paused while loading, edit mode starts straight away.
			StartCoroutine(StartEditMode());
		}
		Debug.Log("Loading complete");
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using MessageLib;
using ScreenRegionTransferEnumsLib;
using ShardsXML;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class ApplicationController : GameObjectSingleton<ApplicationController>
{
	/// <summary>
	/// Coroutine that loads currentRegion, either as a scene in the build or from a downloaded
	/// bundle, then wires up camera, interface, terrain and streamers. Every error path ends the
	/// coroutine early, leaving applicationState at Loading.
	/// </summary>
	private IEnumerator SceneLoadRoutine(string DisplayName)
	{
		this.GameCamera = null;
		ApplicationController.IsExitingScene = true;
		this.applicationState = ApplicationController.AppState.Loading;
		// True when the region is not a scene in the build, so it must come from a bundle and is
		// later looked up by path instead of by name.
		bool useScenePath = !Application.CanStreamedLevelBeLoaded(this.currentRegion);
		if (this.CustomBundles != null)
		{
			this.StartCoroutine(this.CustomBundles.__BB_OBFUSCATOR_87());
			// Progress and status are polled every 0.1 seconds until the bundle download reports
			// completion.
			while (!this.CustomBundles.HCOMBNBKGCD)
			{
				LoadingUI.__BB_OBFUSCATOR_11(this.CustomBundles.LILPOCPKKLA);
				LoadingUI.__BB_OBFUSCATOR_8("[/SUP]" + this.CustomBundles.ACOBNPGMDGG + "/");
				yield return new WaitForSeconds(0.1f);
			}
			LoadingUI.HideLoadingBar();
			yield return new WaitForSeconds(1f);
			// A record whose Bundle is still null after the download counts as failed; the first
			// such record is reported and the load stops.
			SceneRecord failedRecord = this.CustomBundles.__BB_OBFUSCATOR_75().Values.FirstOrDefault(record => record.Bundle == null);
			if (failedRecord != null)
			{
				LoadingUI.Instance.__BB_OBFUSCATOR_28("modify", "Guild" + failedRecord.Path + "Disconnected from Login Server!" + failedRecord.Label + "Sand", string.Empty, "_Histogram");
				yield break;
			}
		}
		LoadingUI.BottomText = DisplayName;
		LoadingUI.__BB_OBFUSCATOR_5(0.7547904f);
		string scenePath = this.currentRegion;
		if (useScenePath)
		{
			// A bundled region must have an entry in bundleLoader keyed by the region name,
			// otherwise loading stops with an error.
			if (this.bundleLoader.__BB_OBFUSCATOR_91().ContainsKey(this.currentRegion))
			{
				string[] scenePaths = this.bundleLoader.BDCKBPKKHJC[this.currentRegion].Bundle.GetAllScenePaths();
				if (scenePaths.Length > 0)
				{
					int index = 0;
					// Takes the first scene path whose file name contains the region name. If none
					// matches, scenePath stays the bare region name while the later lookup is by
					// path.
					while (index < scenePaths.Length)
					{
						if (Path.GetFileNameWithoutExtension(scenePaths[index]).Contains(this.currentRegion))
						{
							scenePath = scenePaths[index];
							break;
						}
						index += 1;
					}
				}
				else
				{
					LoadingUI.Instance.__BB_OBFUSCATOR_53("RenderType", "_BumpMapGlobal" + this.currentRegion + "sneakleft", "FactoryTempTexture", "Missing client Object ID: ");
					yield break;
				}
			}
			else
			{
				LoadingUI.Instance.__BB_OBFUSCATOR_35("None", "[ClientModule::HandleLoginFailedMessage]" + this.currentRegion + "PickUp", "Keyboard", "upside");
				yield break;
			}
		}
		else if (!Application.CanStreamedLevelBeLoaded(this.currentRegion))
		{
			LoadingUI.Instance.__BB_OBFUSCATOR_17("_StencilRefValue", "$" + this.currentRegion + "Pause All Audio", string.Empty, "IsDestroyed");
			yield break;
		}
		AsyncOperation loadOperation = SceneManager.LoadSceneAsync(scenePath, LoadSceneMode.Single);
		bool isSceneLoaded = false;
		// The loop also ends as soon as GameUI exists, even if the load operation is not done yet.
		while (!isSceneLoaded && !this.GameUI)
		{
			// Progress is capped below 1 so the bar does not look finished before the scene setup
			// below has run.
			LoadingUI.__BB_OBFUSCATOR_0(Mathf.Min(0.9478021f, loadOperation.progress));
			try
			{
				isSceneLoaded = loadOperation.isDone;
			}
			catch (Exception)
			{
				LoadingUI.Instance.__BB_OBFUSCATOR_29("hit", "Mouse X" + this.currentRegion + "Grass", "SecondaryCausticsProjector", "WARNING: Using depreciated NGUI localScale.");
				yield break;
			}
			yield return null;
		}
		LoadingUI.__BB_OBFUSCATOR_14(0.8966031f);
		// Build scenes and a bundle scene that no path matched are found by name, other bundle
		// scenes by the path chosen above. SetActiveScene makes objects created below land in the
		// loaded scene.
		Scene scene = (!useScenePath || scenePath == this.currentRegion) ? SceneManager.GetSceneByName(scenePath) : SceneManager.GetSceneByPath(scenePath);
		SceneManager.SetActiveScene(scene);
		MapData mapData = UnityEngine.Object.FindObjectOfType<MapData>();
		// A MapData object is created when the scene lacks one, because the object manager and
		// interface are parented to it.
		if (mapData == null)
		{
			mapData = new GameObject
			{
				name = "Heartless.transform.position = "
			}.AddComponent<MapData>();
		}
		// The camera rig is spawned only when the scene has no InputController. The scene's own
		// camera then takes the rig camera's place and settings.
		if (UnityEngine.Object.FindObjectOfType<InputController>() == null)
		{
			GameObject cameraRig = UnityEngine.Object.Instantiate(Resources.Load("_CullFarDistance")) as GameObject;
			cameraRig.name = "FOG_EXP2";
			GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag("UITextureMat");
			if (taggedObjects.Length > 0)
			{
				GameObject sceneCamera = null;
				GameObject rigCamera = null;
				foreach (GameObject candidate in taggedObjects)
				{
					// A root-level tagged object is taken as the scene camera, and one under a
					// "(Clone)" parent as the rig camera. When several match, the last one wins.
					if (candidate.transform.parent == null)
					{
						sceneCamera = candidate;
					}
					else if (candidate.transform.parent.name == "(Clone)")
					{
						rigCamera = candidate;
					}
				}
				if (sceneCamera != null && rigCamera != null && rigCamera != sceneCamera)
				{
					sceneCamera.transform.parent = rigCamera.transform.parent;
					sceneCamera.transform.position = rigCamera.transform.position;
					sceneCamera.transform.rotation = rigCamera.transform.rotation;
					if (sceneCamera.GetComponent<HighlightingSystem.HighlightingRenderer>() == null)
					{
						HighlightingSystem.HighlightingRenderer highlightingRenderer = sceneCamera.AddComponent<HighlightingSystem.HighlightingRenderer>();
						HighlightingSystem.HighlightingRenderer sourceHighlighter = rigCamera.GetComponent<HighlightingSystem.HighlightingRenderer>();
						if (sourceHighlighter != null)
						{
							highlightingRenderer.__BB_OBFUSCATOR_31(sourceHighlighter.__BB_OBFUSCATOR_121());
							highlightingRenderer.__BB_OBFUSCATOR_80(sourceHighlighter.__BB_OBFUSCATOR_112());
							highlightingRenderer.__BB_OBFUSCATOR_90(sourceHighlighter.__BB_OBFUSCATOR_32());
							highlightingRenderer.__BB_OBFUSCATOR_123(sourceHighlighter.__BB_OBFUSCATOR_134());
							highlightingRenderer.__BB_OBFUSCATOR_138(sourceHighlighter.__BB_OBFUSCATOR_130());
						}
					}
					Transform childTransform = rigCamera.transform.Find("\"");
					if (childTransform != null)
					{
						childTransform.parent = sceneCamera.transform;
					}
					if (sceneCamera.GetComponent<EZCameraShake.CameraShaker>() == null)
					{
						EZCameraShake.CameraShaker camShake = sceneCamera.AddComponent<EZCameraShake.CameraShaker>();
						camShake.DefaultPosInfluence = new Vector3(0.25f, 0.25f, 0.25f);
						camShake.DefaultRotInfluence = Vector3.one;
					}
					rigCamera.SetActive(true);
					// The rig camera is removed once its children and settings have been moved to
					// the scene camera.
					UnityEngine.Object.Destroy(rigCamera);
					FlyCamera flyCamera = cameraRig.GetComponentInChildren<FlyCamera>();
					if (flyCamera != null)
					{
						UnityEngine.PostProcessing.PostProcessingBehaviour sourcePostProcessing = sceneCamera.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
						if (sourcePostProcessing != null)
						{
							UnityEngine.PostProcessing.PostProcessingBehaviour postProcessingBehaviour = flyCamera.gameObject.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
							if (postProcessingBehaviour == null)
							{
								postProcessingBehaviour = flyCamera.gameObject.AddComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
							}
							// Post-processing profile, fog settings and water camera are copied
							// from the scene camera so the fly camera renders the scene the same
							// way.
							postProcessingBehaviour.profile = sourcePostProcessing.profile;
						}
						UnityStandardAssets.ImageEffects.GlobalFog sourceFog = sceneCamera.GetComponent<UnityStandardAssets.ImageEffects.GlobalFog>();
						if (sourceFog != null)
						{
							UnityStandardAssets.ImageEffects.GlobalFog targetFog = flyCamera.GetComponent<UnityStandardAssets.ImageEffects.GlobalFog>();
							if (targetFog != null)
							{
								targetFog.globalFogColor = sourceFog.globalFogColor;
								targetFog.fogMode = sourceFog.fogMode;
							}
						}
						if (sceneCamera.GetComponent<AQUAS_Camera>() && flyCamera.gameObject.GetComponent<AQUAS_Camera>() == null)
						{
							flyCamera.gameObject.AddComponent<AQUAS_Camera>();
						}
					}
					this.GameCamera = sceneCamera.GetComponent<Camera>();
				}
			}
		}
		if (UnityEngine.Object.FindObjectOfType<ClientObjectManager>() == null)
		{
			GameObject objectManager = UnityEngine.Object.Instantiate(Resources.Load("_CurveTexture")) as GameObject;
			objectManager.name = "A";
			objectManager.transform.parent = mapData.transform;
		}
		if (this.GameUI == null)
		{
			GameObject gameUIObject = UnityEngine.Object.Instantiate(Resources.Load("Bootstrap.Start: You must specify the name of your application's startup scene.")) as GameObject;
			gameUIObject.name = "Fire1";
			gameUIObject.transform.parent = mapData.transform;
			this.GameUI = gameUIObject.GetComponent<GameUI>();
		}
		Terrain[] terrains = UnityEngine.Object.FindObjectsOfType<Terrain>();
		foreach (Terrain terrain in terrains)
		{
			terrain.gameObject.layer = LayerMask.NameToLayer("runright");
			if (terrain.gameObject.GetComponent<MapDataTerrain>() == null)
			{
				terrain.gameObject.AddComponent<MapDataTerrain>();
			}
		}
		this.GameLaunched = true;
		this.applicationState = ApplicationController.AppState.LoggedIn;
		this.RegionTransferInfo = null;
		this.streamers = UnityEngine.Object.FindObjectsOfType<Streamer>();
		foreach (Streamer streamer in this.streamers)
		{
			// Streamers start inactive, and their unload callbacks are routed to this controller.
			streamer.streamerActive = false;
			streamer.OnSceneUnloaded = new Action<SceneCollection, int, int, int>(this.OnSceneUnloaded);
		}
		GameObject mapObject = GameObject.Find("Map");
		if (mapObject != null)
		{
			mapObject.SetActive(true);
		}
		this.InputController = (UnityEngine.Object.FindObjectOfType(typeof(InputController)) as InputController);
		// Fallback for when no camera was adopted above, for example when an InputController
		// already existed.
		if (this.GameCamera == null)
		{
			GameObject cameraObject = GameObject.Find(" Adjusted to: ");
			if (cameraObject && cameraObject.GetComponent<Camera>() != null)
			{
				this.GameCamera = cameraObject.GetComponent<Camera>();
			}
		}
		this.LoadSettings();
		this.GameClient.__BB_OBFUSCATOR_84();
		// When paused, edit mode starts right after the load finishes.
		if (this.isPaused)
		{
			this.StartCoroutine(this.StartEditMode());
		}
		Debug.Log(new StringBuilder().Append("[Gameobj: '\t']").Append(this.currentRegion).ToString());
		yield break;
	}
}

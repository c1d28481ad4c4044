/*
 * Connects to the login server, moves the player between regions, shuts the network down and
 * applies saved player settings. SteamAuthTokenRecieved stores the token and calls ConnectToLogin,
 * which builds the game client module and the "ClientToLogin" client once on the shared message
 * processor. OnLoginFailed and ShutdownNetwork release those clients again. StartGame merges asset
 * bundles and then picks one of three paths: enter the login region, load a new region through the
 * LoadMap coroutine, or tell the server the current region is already loaded. LoadSettings reads
 * PlayerPrefs and pushes each value into quality, FMOD volume, UI, input, overhead panel,
 * post-processing and frame rate settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.PostProcessing;

public partial class ApplicationController : GameObjectSingleton<ApplicationController>
{
	/// <summary>
	/// Null until ConnectToLogin builds the module, and null again after ShutdownNetwork.
	/// </summary>
	public ClientModule GameClient
	{
		get { return this.gameClient; }
	}

	/// <summary>
	/// Returns a new routine object on each call; nothing in it runs until a caller iterates it or
	/// starts it as a coroutine.
	/// </summary>
	private IEnumerator ResetCameras()
	{
		return new ApplicationController.CameraDisableRoutine(0);
	}

	/// <summary>
	/// Passes the message to SceneLoadCallback when one is set; with no callback the message is
	/// dropped.
	/// </summary>
	public void OnLoginCreateOrLinkAccountFailure(string message)
	{
		if (this.SceneLoadCallback != null)
		{
			this.SceneLoadCallback(message);
		}
	}

	/// <summary>
	/// Backed by loginCallback; OnLoginCreateOrLinkAccount invokes it with no arguments.
	/// </summary>
	public ApplicationController.LoginCallback LoginCreateOrLinkAccountCallback
	{
		get
		{
			return this.loginCallback;
		}
		set
		{
			this.loginCallback = value;
		}
	}

	/// <summary>
	/// Reads and writes the progressCallback field as it stands.
	/// </summary>
	public ApplicationController.ActionEventHandler StoreRequestFallback
	{
		get
		{
			return this.progressCallback;
		}
		set
		{
			this.progressCallback = value;
		}
	}

	/// <summary>
	/// Returns DelayedMultiplayerStart's enumerator without starting it, so the caller must run it
	/// as a coroutine.
	/// </summary>
	public IEnumerator DelayedStartMultiplayer(string connectTarget)
	{
		return this.DelayedMultiplayerStart(connectTarget);
	}

	/// <summary>
	/// When CustomBundles is null, a new AssetBundleLoader replaces any earlier one. Otherwise only
	/// bundles whose Path is not already in Entries are added, so repeated bundles are skipped.
	/// </summary>
	public void StartGame(string sceneName, IEnumerable<SceneRecord> bundles, string displayName, string loadingImage)
	{
		if (bundles != null)
		{
			if (this.CustomBundles == null)
			{
				this.bundleLoader = new AssetBundleLoader(bundles);
			}
			else
			{
				foreach (SceneRecord bundle in bundles)
				{
					if (!this.bundleLoader.Entries.ContainsKey(bundle.Path))
					{
						this.bundleLoader.AddBundleToLoad(bundle);
					}
				}
			}
		}
		// "Login" re-enters the login region even when currentRegion is already "Login".
		if (sceneName == "Login")
		{
			this.currentRegion = sceneName;
			this.HandleEnterLoginRegion();
		}
		else if (sceneName != this.currentRegion)
		{
			// PlayerPrefs are written to disk before the loading screen and the region load begin.
			PlayerPrefs.Save();
			ApplicationController.Instance.SwitchToLoadingScene(loadingImage);
			// currentRegion changes before LoadMap runs, so a second StartGame call for the same
			// scene during loading takes the same-region branch.
			this.currentRegion = sceneName;
			bool noDisplayName = displayName == null;
			if (noDisplayName)
			{
				displayName = string.Empty;
			}
			// The coroutine is started by its string name, and that overload passes exactly one
			// argument, the display name. A null name was already turned into an empty string
			// above.
			base.StartCoroutine("LoadMap", displayName);
		}
		else
		{
			// The region is unchanged, so nothing loads: any pending transfer info is cleared and
			// the server is told the game is loaded.
			this.RegionTransferInfo = null;
			this.GameClient.SendGameLoaded();
		}
	}

	public void SendServerSelected(string serverName)
	{
		this.gameClient.SendServerSelected(serverName);
		// Kept in pendingConnectString, which is a separate field from pendingServerName behind
		// ServerRegion.
		this.pendingConnectString = serverName;
	}

	public ApplicationController.AppState LoginEventHandler
	{
		get
		{
			return this.applicationState;
		}
		set
		{
			this.applicationState = value;
		}
	}

	/// <summary>
	/// Only the first call builds anything; later calls do nothing until ShutdownNetwork clears
	/// loginClient. The game client is registered with the processor before the login client is
	/// created. "ClientToLogin" is the same name that ShutdownNetwork uses to close the channel.
	/// </summary>
	public void ConnectToLogin()
	{
		UnityEngine.Debug.Log("ConnectToLogin");
		bool notConnected = this.loginClient == null;
		if (notConnected)
		{
			this.gameClient = new ClientModule(this.messageProcessor);
			this.messageProcessor.RegisterModule(this.gameClient);
			this.loginClient = NetworkClient.InstantiateClient(this.messageProcessor, "ClientToLogin", ApplicationController.LoginServerHost, ApplicationController.LoginServerPort, false, 0, NetworkClient.KOFLFGEMAMK);
		}
	}

	/// <summary>
	/// On failure the error goes to OnLoginFailed, which also shuts the network down. On success
	/// the token is stored before ConnectToLogin runs.
	/// </summary>
	private void SteamAuthTokenRecieved(bool success, string authToken, string error)
	{
		UnityEngine.Debug.Log("SteamAuthTokenRecieved");
		bool failed = !success;
		if (failed)
		{
			this.OnLoginFailed("Error authenticating with Steam: " + error, "SteamAuth");
		}
		else
		{
			this.SteamAuthToken = authToken;
			this.ConnectToLogin();
		}
	}

	public string ServerRegion
	{
		get
		{
			return this.pendingServerName;
		}
		set
		{
			this.pendingServerName = value;
		}
	}

	/// <summary>
	/// The fileName argument is not used. A Localization.csv in the data folder wins over the
	/// "Localization" resource, and the method returns null when neither exists.
	/// </summary>
	public byte[] LoadCustomLocalizationFile(string fileName)
	{
		bool fileExists = File.Exists(Application.dataPath + "/Localization.csv");
		byte[] result;
		if (fileExists)
		{
			result = File.ReadAllBytes(Application.dataPath + "/Localization.csv");
		}
		else
		{
			TextAsset textAsset = Resources.Load<TextAsset>("Localization");
			result = ((!(textAsset != null)) ? null : textAsset.bytes);
		}
		return result;
	}

	public void OnTransferInitiated()
	{
		// Set true when a transfer starts and back to false in OnTransferFailed; FreezeScreen runs
		// as a coroutine on this controller.
		this.gameClient.HandlersRegistered = true;
		base.StartCoroutine(ApplicationController.Instance.FreezeScreen());
	}

	public int CountLoadingStreamers()
	{
		bool hasStreamers = this.streamers != null;
		int result;
		if (hasStreamers)
		{
			// Counts streamers that are inactive or that have CMOBLJEHEDK set. For example, with
			// one inactive, one active with the flag and one active without it, the result is 2.
			result = this.streamers.Count((Streamer streamer) => !streamer.streamerActive || streamer.CMOBLJEHEDK);
		}
		else
		{
			result = 0;
		}
		return result;
	}

	public void OnTransferFailed()
	{
		this.gameClient.HandlersRegistered = false;
	}

	public void OnApplicationQuit()
	{
		UnityEngine.Debug.Log("[ApplicationController::OnApplicationQuit] Shutting down");
		// Unity calls OnApplicationQuit before the player exits, and it routes into ExitGame.
		this.ExitGame(true, false);
	}

	public void OnLoginSuccess(string userName, string sessionToken)
	{
		// The account name is stored before DisconnectCallback receives the user name and session
		// token.
		this.accountName = userName;
		bool hasCallback = this.DisconnectCallback != null;
		if (hasCallback)
		{
			this.DisconnectCallback(userName, sessionToken);
		}
	}

	/// <summary>
	/// The named channels close first, gameplay then login, then the processor itself, then the
	/// game client. messageProcessor is the only reference not nulled here, so a later
	/// ConnectToLogin reuses it.
	/// </summary>
	public void ShutdownNetwork()
	{
		bool hasGameplayClient = this.gameplayClient != null;
		if (hasGameplayClient)
		{
			this.messageProcessor.ShutdownMessageProcessor("ClientToGameplay");
			this.gameplayClient = null;
		}
		bool hasLoginClient = this.loginClient != null;
		if (hasLoginClient)
		{
			this.messageProcessor.ShutdownMessageProcessor("ClientToLogin");
			this.loginClient = null;
		}
		bool hasMessageProcessor = this.messageProcessor != null;
		if (hasMessageProcessor)
		{
			this.messageProcessor.Shutdown();
		}
		bool hasGameClient = this.gameClient != null;
		if (hasGameClient)
		{
			this.gameClient.Shutdown();
			this.gameClient = null;
		}
	}

	public void PlayOnCloseWindow()
	{
		this.PlayOnCloseWindow(null);
	}

	/// <summary>
	/// Most settings change only when their key exists; some fall back to defaults. The default
	/// quality level is the last index, QualitySettings.names.Length - 1, which is the highest
	/// level.
	/// </summary>
	private void LoadSettings()
	{
		bool hasQualityLevel = PlayerPrefs.HasKey("qualityLevel2");
		if (hasQualityLevel)
		{
			QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("qualityLevel2"));
		}
		else
		{
			QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1);
		}
		// Default volumes are 1 for master, sound and ambience, and 0.5 for music.
		float masterVolume = 1f;
		bool hasMasterVolume = PlayerPrefs.HasKey("masterVolume");
		if (hasMasterVolume)
		{
			masterVolume = PlayerPrefs.GetFloat("masterVolume");
		}
		float soundVolume = 1f;
		bool hasSoundVolume = PlayerPrefs.HasKey("soundVolume");
		if (hasSoundVolume)
		{
			soundVolume = PlayerPrefs.GetFloat("soundVolume");
		}
		float musicVolume = 0.5f;
		bool hasMusicVolume = PlayerPrefs.HasKey("musicVolume2");
		if (hasMusicVolume)
		{
			musicVolume = PlayerPrefs.GetFloat("musicVolume2");
		}
		float ambienceVolume = 1f;
		bool hasAmbienceVolume = PlayerPrefs.HasKey("ambienceVolume");
		if (hasAmbienceVolume)
		{
			ambienceVolume = PlayerPrefs.GetFloat("ambienceVolume");
		}
		// Volumes are applied by matching each VCA path in the Master Bank. Only
		// BusNotFoundException is caught; any other exception escapes LoadSettings before the
		// remaining settings are applied.
		try
		{
			Bank bank;
			RuntimeManager.StudioSystem.getBank("bank:/Master Bank", out bank);
			VCA[] vcas;
			bank.getVCAList(out vcas);
			int vcaCount;
			bank.getVCACount(out vcaCount);
			for (int i = 0; i < vcaCount; i++)
			{
				string vcaPath;
				vcas[i].getPath(out vcaPath);
				// A null path matches nothing and falls through to the warning.
				if (vcaPath != null)
				{
					if (vcaPath == "vca:/MASTER")
					{
						vcas[i].setVolume(masterVolume);
						continue;
					}
					if (vcaPath == "vca:/SFX")
					{
						vcas[i].setVolume(soundVolume);
						continue;
					}
					if (vcaPath == "vca:/MUSIC")
					{
						vcas[i].setVolume(musicVolume);
						continue;
					}
					if (vcaPath == "vca:/AMBIENCE")
					{
						vcas[i].setVolume(ambienceVolume);
						continue;
					}
				}
				UnityEngine.Debug.LogWarning("VCA Path (" + vcaPath + ") not recognized.");
			}
		}
		catch (BusNotFoundException ex)
		{
			global::UnityEngine.Debug.Log(ex);
		}
		bool hasUIScale = PlayerPrefs.HasKey("uiScale");
		if (hasUIScale)
		{
			float scaleValue = PlayerPrefs.GetFloat("uiScale");
			this.GameUI.SetUIScale(scaleValue);
		}
		bool hasControlScheme = PlayerPrefs.HasKey("mouseControlScheme");
		if (hasControlScheme)
		{
			string controlScheme = PlayerPrefs.GetString("mouseControlScheme");
			// Any stored value other than "Default" selects the WASD scheme.
			InputController.Instance.CurControlScheme = ((!(controlScheme == "Default")) ? InputController.ControlScheme.WASD : InputController.ControlScheme.Default);
		}
		else
		{
			InputController.Instance.CurControlScheme = InputController.ControlScheme.Default;
		}
		// Autoattack is read only when pathfinding is on. Neither flag is set to false here, so a
		// missing or zero value leaves InputController's current value in place.
		bool pathfindingEnabled = PlayerPrefs.HasKey("pathfindingEnabled") && PlayerPrefs.GetInt("pathfindingEnabled") > 0;
		if (pathfindingEnabled)
		{
			InputController.Instance.PathfindingEnabled = true;
			bool autoattackEnabled = PlayerPrefs.HasKey("autoattackEnabled") && PlayerPrefs.GetInt("autoattackEnabled") > 0;
			if (autoattackEnabled)
			{
				InputController.Instance.AutoattackEnabled = true;
			}
		}
		bool hasAllNames = PlayerPrefs.HasKey("AllNames");
		if (hasAllNames)
		{
			// A stored 1 means true; any other integer means false.
			OverheadPanel.AllNames = (PlayerPrefs.GetInt("AllNames") == 1);
		}
		bool hasShowNamesOptions = PlayerPrefs.HasKey("ShowNamesOptions");
		if (hasShowNamesOptions)
		{
			// The stored integer is cast to the enum without a range check.
			OverheadPanel.ShowNamesOptions = (OverheadPanel.NameDisplayOptions)PlayerPrefs.GetInt("ShowNamesOptions");
		}
		bool hasTargetQuickKeys = PlayerPrefs.HasKey("showTargetQuickKeys");
		if (hasTargetQuickKeys)
		{
			OverheadPanel.ShowTargetQuickKeys = (PlayerPrefs.GetInt("showTargetQuickKeys") == 1);
		}
		bool hasOverheadChatSize = PlayerPrefs.HasKey("overheadChatSize");
		if (hasOverheadChatSize)
		{
			OverheadPanel.OverheadChatSize = PlayerPrefs.GetInt("overheadChatSize");
		}
		bool hasChatFontSize = PlayerPrefs.HasKey("chatWindowFontSize");
		if (hasChatFontSize)
		{
			ChatWindow.ChatFontSize = PlayerPrefs.GetInt("chatWindowFontSize");
		}
		bool hasAmbientOcclusion = PlayerPrefs.HasKey("ambientOcclusion");
		if (hasAmbientOcclusion)
		{
			bool enabled = PlayerPrefs.GetInt("ambientOcclusion") == 1;
			PostProcessingBehaviour component = this.GameCamera.GetComponent<PostProcessingBehaviour>();
			// Unity's bool conversion treats a missing or destroyed component as false.
			bool hasPostProcessing = component;
			if (hasPostProcessing)
			{
				component.profile.ambientOcclusion.enabled = enabled;
			}
		}
		// Reflections are always applied, and they default to off when no key is saved.
		bool waterReflections = false;
		bool hasWaterReflections = PlayerPrefs.HasKey("waterReflections");
		if (hasWaterReflections)
		{
			waterReflections = (PlayerPrefs.GetInt("waterReflections") == 1);
		}
		AQUAS_Reflection.SetRelectionsEnabled(waterReflections);
		bool hasFPSLock = PlayerPrefs.HasKey("FPSLock");
		if (hasFPSLock)
		{
			Application.targetFrameRate = PlayerPrefs.GetInt("FPSLock");
		}
		else
		{
			// A missing FPSLock saves the default of 60 back to PlayerPrefs so later loads find
			// it.
			PlayerPrefs.SetInt("FPSLock", 60);
			Application.targetFrameRate = 60;
		}
		bool hasMinimapLock = PlayerPrefs.HasKey("MinimapLock");
		if (hasMinimapLock)
		{
			PlayerPrefs.GetInt("MinimapLock");
		}
		InputController.Instance.LoadCustomKeymappings();
		AutotargetToggle.LoadSetting();
		// Only in Windows and macOS standalone players is a component named "DepthOfFieldScatter"
		// on the main camera disabled.
		bool isStandalonePlayer = Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer;
		if (isStandalonePlayer)
		{
			global::UnityEngine.Component depthOfField = Camera.main.GetComponent("DepthOfFieldScatter");
			bool hasDepthOfField = depthOfField != null;
			if (hasDepthOfField)
			{
				((MonoBehaviour)depthOfField).enabled = false;
			}
		}
	}

	public void OnLoginCreateOrLinkAccount()
	{
		bool hasCallback = this.LoginCreateOrLinkAccountCallback != null;
		if (hasCallback)
		{
			this.LoginCreateOrLinkAccountCallback();
		}
	}

	/// <summary>
	/// This wrapper exists under a name so StartGame can start it with StartCoroutine("LoadMap",
	/// ...).
	/// </summary>
	private IEnumerator LoadMap(string displayName)
	{
		return this.LoadGame(displayName);
	}

	/// <summary>
	/// The error callback runs before the network is torn down.
	/// </summary>
	public void OnLoginFailed(string message, string source)
	{
		bool hasCallback = this.ErrorCallback != null;
		if (hasCallback)
		{
			this.ErrorCallback(message, source);
		}
		this.ShutdownNetwork();
	}

	public class PreviewEntry
	{
		public string DisplayName;

		public string Description;

		public ObjectPreviewer.SpawnRequest Preview;
	}

	public class ItemInfo
	{
		public string UserName;

		public string Password;
	}

	/// <summary>
	/// Latency starts at int.MaxValue and LastSeen at DateTime.MinValue until something assigns
	/// them.
	/// </summary>
	public class ServerEntry
	{
		public string Name;

		public string Address;

		public string Region;

		public bool IsOnline;

		public string Version;

		public string Motd;

		public bool IsFull;

		public int PlayerCount;

		public int MaxPlayers;

		public Ping Ping;

		public ServerEntryWidget Widget;

		public int Latency = 2147483647;

		public DateTime LastSeen = DateTime.MinValue;
	}

	/// <summary>
	/// Pairs a target region with a target server name.
	/// </summary>
	public class RegionTransfer
	{
		public string TargetRegion;

		public string TargetServer;
	}
}

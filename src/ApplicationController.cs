using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;
using CoreUtil;
using CoreUtil.ShardEngineMath;

using EasyAntiCheat.Client.Hydra;
using EasyAntiCheat.Client;

using System.IO;

public partial class ApplicationController : GameObjectSingleton<ApplicationController>
{
    public static bool IsExitingScene = false;
    public static readonly string c_clientVersion = "1.0.0";
    public static readonly string c_clientBranch = "Early Access";

    internal static string LoginServerHost = "login-gate.example";
    internal static int LoginServerPort = 4004;

    #region Fmod Handling
    /// <summary>
    /// Override for the Hover sound which is played automatiically from unity.  
    /// </summary>
    public string FMODButtonHoverPath;
    /// <summary>
    /// Override for the Click Sound which is played automatiically from unity.  
    /// </summary>
    public string FMODButtonClickPath;

    /// <summary>
    /// Override for the Close Sound which is played automatiically from unity.  
    /// </summary>
    public string FMODButtonClosePath;

    #endregion

    #region LoginHandling

    /// <summary>
    /// Called when a login or network error occurs, showing an error to the client. 
    /// </summary>
    public ErrorHandler ErrorCallback
    {
        get { return errorCallback; }
        set { errorCallback = value; }
    }
    private ErrorHandler errorCallback;
    public string SteamAuthToken = "";

    /// <summary>
    /// The ServerListUpdateCallback function is passed a new listing of severs from the login server, which can then be displayed for the user to select from.
    /// 
    /// </summary>
    public ServerListHandler ServerListUpdateCallback;

    public SceneLoadHandler SceneLoadCallback
    {
        get { return sceneLoadCallback; }
        set { sceneLoadCallback = value; }
    }
    private SceneLoadHandler sceneLoadCallback;

    public ApplicationController.DisconnectHandler DisconnectCallback
    {
        get { return disconnectCallback; }
        set { disconnectCallback = value; }
    }
    private DisconnectHandler disconnectCallback;

    private LoginCallback loginCallback;

    public ApplicationController.LoginWaitHandler LoginWaitCallback
    {
        get { return loginWaitCallback; }
        set { loginWaitCallback = value; }
    }
    private LoginWaitHandler loginWaitCallback;

    public ApplicationController.ConnectHandler ConnectCallback
    {
        get { return connectCallback; }
        set { connectCallback = value; }
    }
    private ConnectHandler connectCallback;

    private ActionEventHandler progressCallback;

    public ApplicationController.IntPairHandler LoginQueueCallback
    {
        get { return loginQueueCallback; }
        set { loginQueueCallback = value; }
    }
    private IntPairHandler loginQueueCallback;
    #endregion

    public LocalPlayer Player;
    public InputController InputController;
    public GameUI GameUI;

    public bool GameLaunched = false;
    public bool EulaAccepted = false;

    public bool IsPaused
    {
        get { return isPaused; }
        set { isPaused = value; }
    }
    private bool isPaused = false;
    private bool isReconnecting;
    [HideInInspector]
    public Camera GameCamera;


    public RegionTransfer RegionTransferInfo;
    public AssetBundleLoader CustomBundles
    {
        get { return bundleLoader; }
    }
    private AssetBundleLoader bundleLoader;

    public SceneRecord CurrentBundle
    {
        get
        {
            if (bundleLoader == null || !bundleLoader.Entries.ContainsKey(currentRegion))
            {
                return null;
            }
            return bundleLoader.Entries[currentRegion];
        }
    }

    /// <summary>
    /// Networking Stuff
    /// </summary>
    /// 
    private ClientModule gameClient;
    private NetworkClient gameplayClient;
    private NetworkClient loginClient;

    public bool IsReady
    {
        get { return isReady; }
    }
    private bool isReady = false;


    private MessageProcessor messageProcessor = new MessageProcessor();

    private string playerName = "Bob"; // Just some defaults.
    public string PlayerName
    {
        get { return playerName; }
        set { playerName = value; }
    }
    private string characterClass = "Mortal";
    public string CharacterClass
    {
        get { return characterClass; }
        set { characterClass = value; }
    }

    private string currentRegion = ""; // Current region address
    public string CurrentRegion
    {
        get { return currentRegion; }
    }

    private string pendingSceneName = "";

    private string pendingServerName = "";
    public string SessionName
    {
        get { return pendingSceneName; }
        set { pendingSceneName = value; }
    }

    private AppState applicationState = AppState.Login;

    private bool isInGame = false; // true if the player is logged in and ready to play (and went through character creation if required)

    private string pendingConnectString;

    public bool IsLoginState
    {
        get { return !isInGame; }
    }

    public string SelectedServerName
    {
        get { return loadedSceneName; }
        set { loadedSceneName = value; }
    }

    private string loadedSceneName = "";

    private string accountName = "";
    public string AutoUserId
    {
        get { return accountName; }
        set { accountName = value; }
    }
    private void Awake()
    {
        // A second controller removes only this component and leaves its GameObject alive; the
        // first instance stays the one kept across scene loads.
        if (HasInstance())
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(transform.gameObject);
        }

        // Seeding the last known size here keeps the first Update from seeing a change;
        // lastFullScreen is not seeded and starts false.
        lastScreenWidth = Screen.width;
        lastScreenHeight = Screen.height;
    }

    bool lastFullScreen;
    int lastScreenWidth = 0;
    int lastScreenHeight = 0;
    private void OnApplicationFocus(bool hasFocus)
    {

        if (Application.platform != RuntimePlatform.WindowsPlayer)
            return;

        // On Windows, focus, a loading scene or a login scene restores the saved FPS lock, or 60
        // when none is saved; the match is a substring test on the scene name, so any scene whose
        // name contains "Loading" or "Login" counts.
        if (hasFocus || Application.loadedLevelName.Contains("Loading") || Application.loadedLevelName.Contains("Login"))
        {
            if (PlayerPrefs.HasKey("FPSLock"))
            {
                Application.targetFrameRate = PlayerPrefs.GetInt("FPSLock");
            }
            else
            {
                Application.targetFrameRate = 60;
            }
        }
        else
        {

            // Losing focus drops the game to 5 frames per second unless the stream flag was given
            // on the command line, which reuses isLoadingScreenActive to keep the normal rate.
            if (!isLoadingScreenActive)
            {
                Application.targetFrameRate = 5;
            }
        }

    }
    bool isLoadingScreenActive;


    /// <summary>
    /// Initialization of client sounds as well as sound style loading.  Includes EAC anti-cheat initialzation and the check for the stream argument.
    /// </summary>
    private void Start()
    {

        Localization.CustomLoader = LoadCustomLocalizationFile;
        // The account id is made once per machine profile and stored, so the per-account save
        // folder stays the same between runs.
        if (PlayerPrefs.HasKey("autoUserId"))
        {
            accountName = PlayerPrefs.GetString("autoUserId");
        }
        else
        {
            accountName = System.Guid.NewGuid().ToString();
            PlayerPrefs.SetString("autoUserId", accountName);
        }

        #region FMOD init

        // A volume is applied only when one was saved; without it FMOD keeps its own default level.
        if (PlayerPrefs.HasKey("masterVolume"))
        {
            var masterVolume = 1f;
            if (PlayerPrefs.HasKey("masterVolume"))
            {
                masterVolume = PlayerPrefs.GetFloat("masterVolume");
            }
            FMODUnity.RuntimeManager.GetVCA("vca:/MASTER").setVolume(masterVolume);
        }
        if (PlayerPrefs.HasKey("musicVolume2"))
        {
            var MusicVol = 0.5f;
            // Music volume is read from "musicVolume2", not "musicVolume".
            if (PlayerPrefs.HasKey("musicVolume2"))
            {
                MusicVol = PlayerPrefs.GetFloat("musicVolume2");
            }
            FMODUnity.RuntimeManager.GetVCA("vca:/MUSIC").setVolume(MusicVol);
        }
        if (PlayerPrefs.HasKey("ambienceVolume"))
        {
            var ambienceVol = 1f;
            if (PlayerPrefs.HasKey("ambienceVolume"))
            {
                ambienceVol = PlayerPrefs.GetFloat("ambienceVolume");
            }
            FMODUnity.RuntimeManager.GetVCA("vca:/AMBIENCE").setVolume(ambienceVol);
        }
        #endregion

        #region Enable Streamer Windows After UI
        string[] args = Environment.GetCommandLineArgs(); //Check if we are running with the -stream argument, if so don't lower framerate
        // Any argument containing "stream" anywhere in it sets the flag, not only an exact
        // "-stream".
        isLoadingScreenActive = args.Any(arg => arg.Contains("stream"));

        #endregion
        UILabel.ProcessTextExternal = global::GameUI.ProcessLabelText;

        // The guard keeps a scene reload or a second controller from initializing the anti-cheat
        // runtime twice.
        if (!EasyAntiCheat.Client.Hydra.Runtime.Initialized)
        {
            Debug.Log("Initializing EAC");
            EasyAntiCheat.Client.Hydra.Runtime.Initialize(OnStateChanged, OnLoadCompleted, OnLoadProgress);
        }
    }

    void OnStateChanged(object sender, StateChangedEventArgs e)
    {
        // Only a forced shutdown is acted on, by quitting; every other state change is just
        // logged.
        switch (e.Type)
        {
            case EasyAntiCheat.Client.StateChangeType.ForcedClientShutdown:
                {
                    Debug.Log("Game Client Violation: " + e.Message);
                    Application.Quit();

                    return;
                }
        }

        Debug.Log(string.Format("Unhandled game callback :: {0} {1}", e.Type, e.Message));
    }

    void OnLoadCompleted(object sender, LoadCompletedEventArgs e)
    {
        switch (e.Status)
        {
            case EasyAntiCheat.Client.LoadResult.Success:
                {
                    Debug.Log("EAC OnLoadCompleted: " + e.Message);
                    break;
                }
            default:
                {
                    Debug.Log("EAC OnLoadCompleted: ERROR: " + e.Message);
                    break;
                }
        }
    }

    void OnLoadProgress(object sender, LoadProgressEventArgs e)
    {
        Debug.Log(string.Format("EAC OnLoadProgress: {0}%", e.Progress));
    }

    public IEnumerator FreezeScreen()
    {
        return CaptureRoutine();
    }

    public IEnumerator StartEditMode()
    {
        return new EditModeIterator(0) { controller = this };
    }

    /// <summary>
    /// Check the network state, process incoming messages, track screen changes and relay anti-cheat messages.
    /// </summary>
    private void Update()
    {

        // Only while still in the login state does a dropped gameplay connection raise a network
        // error and tear down networking; after entering the game this check no longer runs.
        if (applicationState == AppState.Login && gameplayClient != null && gameplayClient.CurConnectionState == NetworkClient.ConnectionState.Disconnected)
        {
            if (ErrorCallback != null)
            {
                ErrorCallback("Network error", "NetworkError");
            }
            ShutdownNetwork();
        }

        // Incoming messages wait while time scale is zero, so a paused game leaves them queued
        // until time runs again.
        if (gameClient != null && Time.timeScale > 0.0f)
        {
            gameClient.ProcessMessages();
        }

        if (Screen.width != lastScreenWidth || Screen.height != lastScreenHeight || Screen.fullScreen != lastFullScreen)
        {
            lastScreenWidth = Screen.width;
            lastScreenHeight = Screen.height;
            lastFullScreen = Screen.fullScreen;
        }

        // Every pending anti-cheat message is sent out through the game client each frame, and the
        // runtime status is polled after that drain.
        byte[] netData;
        int netLength;

        while (Runtime.PopNetworkMessage(out netData, out netLength))
        {
            GameClient.SendOutboundEACMessage(netData, netLength);
        }

        Runtime.PollStatus();
    }

    /// <summary>
    /// Ask the login server to link the account.
    /// </summary>
    /// <param name="loginName">First value sent with the link request</param>
    /// <param name="loginToken">Second value sent with the link request</param>
    public void LinkAccount(string loginName, string loginToken)
    {

        Debug.Log("LinkAccount");
        // Both account requests check the login connection but send through gameClient.
        if (loginClient == null)
        {
            Instance.OnLoginFailed("Disconnected from Login Server!", "LoginConnection2");
            return;
        }
        gameClient.SendLinkAccount(loginName, loginToken);
    }

    /// <summary>
    /// Ask the login server to create an account.
    /// </summary>
    /// <param name="displayName">Value sent with the create request</param>
    public void CreateAccount(string displayName)
    {
        Debug.Log("CreateAccount");
        if (loginClient == null)
        {
            Instance.OnLoginFailed("Disconnected from Login Server!", "LoginConnection");
            return;
        }
        gameClient.SendCreateAccount(displayName);
    }

    public void ConnectToSteam()
    {
        SteamModule.Instance.GetAuthenticatedSteamAuthTicket(SteamAuthTokenRecieved);
    }

    /// <summary>
    /// Play a sound on button click override
    /// </summary>
    public void PlayOnButtonClick()
    {
        PlayOnButtonClick(null);
    }
    /// <summary>
    /// play a sound on button click from specified path
    /// </summary>
    /// <param name="soundPath"></param>
    public void PlayOnButtonClick(string soundPath)
    {
        // A null or empty path falls back to the configured default; if the default is also empty,
        // the empty path is still passed to PlayOneShot.
        if (string.IsNullOrEmpty(soundPath) && !string.IsNullOrEmpty(FMODButtonClickPath))
        {
            FMODUnity.RuntimeManager.PlayOneShot(FMODButtonClickPath); //default because it never gets null from unity
        }
        else
        {
            FMODUnity.RuntimeManager.PlayOneShot(soundPath); //used if we are playing a path from unity
        }

    }
    /// <summary>
    /// Play a sound on mouse over override
    /// </summary>
    public void PlayOnButtonMouseOver()
    {
        PlayOnButtonMouseOver(null);
    }
    /// <summary>
    /// Play a sound on mouse over from speific path
    /// </summary>
    /// <param name="soundPath"></param>
    public void PlayOnButtonMouseOver(string soundPath)
    {
        if (string.IsNullOrEmpty(soundPath) && !string.IsNullOrEmpty(FMODButtonHoverPath))
        {
            FMODUnity.RuntimeManager.PlayOneShot(FMODButtonHoverPath); //default because it never gets null from unity   
        }
        else
        {
            FMODUnity.RuntimeManager.PlayOneShot(soundPath); //used if we are playing a path from unity    
        }

    }
    /// <summary>
    /// Play a sound on close window
    /// </summary>
    /// <param name="soundPath"></param>
    public void PlayOnCloseWindow(string soundPath)
    {
        if (string.IsNullOrEmpty(soundPath) && !string.IsNullOrEmpty(FMODButtonClosePath))
        {
            FMODUnity.RuntimeManager.PlayOneShot(FMODButtonClosePath); //default because it never gets null from unity
        }
        else
        {
            FMODUnity.RuntimeManager.PlayOneShot(soundPath); //used if we are playing a path from unity
        }
    }
    /// <summary>
    /// Single player is not supported; this does nothing.
    /// </summary>
    /// <param name="existingCharacter"> is this a defined character, or a new one?</param>
    /// <param name="characterName"> Name of our character? </param>
    public void StartSinglePlayer(bool existingCharacter, string characterName)
    {
    }
    /// <summary>
    /// Connect to the gameplay server given as host:port
    /// </summary>
    /// <param name="connectString">Connection string</param>
    public void StartMultiplayer(string connectString)
    {

        Debug.Log(System.DateTime.UtcNow.ToString("MM/dd HH:mm:ss tt") + " [ApplicationController::LaunchMultiplayer] connectStr: " + connectString);
        // The client module is made and registered only once and reused by every later connection
        // and region transfer.
        if (gameClient == null)
        {
            gameClient = new ClientModule(messageProcessor);
            messageProcessor.RegisterModule(gameClient);
        }

        // The string must be host:port; with no colon parts[1] throws IndexOutOfRangeException,
        // and a port that is not a number throws FormatException.
        string[] parts = connectString.Split(":".ToCharArray());
        string host = parts[0];
        int port = int.Parse(parts[1]);

        gameplayClient = NetworkClient.InstantiateClient(
                messageProcessor,
                "ClientToGameplay",
                host, port,
                false, 0,
                NetworkClient.DefaultHandler);
    }

    /// <summary>
    /// Get the persistent data folder of the current account and character
    /// </summary>
    /// <param name="createDirectories">if true, the folders are created when missing</param>
    /// <returns></returns>
    public string GetCharacterPersistentDataPath(bool createDirectories)
    {
        // Without an account id the folder falls back to a fixed shared name, and without a player
        // to "Default", so data saved before the player exists lands in a folder shared by every
        // character.
        string accountFolder = "00-0000";
        if (AutoUserId != null && AutoUserId != "")
        {
            accountFolder = AutoUserId;
        }
        string characterFolder = "Default";
        if (Instance.Player != null)
        {
            characterFolder = Instance.Player.ObjectId.ToString();
        }

        // Example: account id "abc" and player object id 42 give persistentDataPath/abc/42.
        string characterPath = Path.Combine(Application.persistentDataPath, accountFolder, characterFolder);

        if (createDirectories)
        {
            // Ensure directories exist

            string accountPath = Path.Combine(Application.persistentDataPath, accountFolder);
            // Making the account folder first is not needed for CreateDirectory, which also makes
            // missing parent folders.
            if (!Directory.Exists(accountPath))
            {
                Directory.CreateDirectory(accountPath);
            }

            if (!Directory.Exists(characterPath))
            {
                Directory.CreateDirectory(characterPath);
            }
        }
        return characterPath;
    }

    public void OnLoginWait(string message)
    {
        if (LoginWaitCallback != null)
        {
            LoginWaitCallback(message);
        }
    }

    public void OnLoginQueueUpdate(int position, int queueSize)
    {
        if (LoginQueueCallback != null)
        {
            LoginQueueCallback(position, queueSize);
        }
    }

    /// <summary>
    /// Recieve the answer to our server selection.
    /// On success we start connecting to the selected server, otherwise the error is shown and the network is shut down.
    /// </summary>
    /// <param name="success">did the selection succeed</param>
    /// <param name="errorMessage">error codestring if any</param>
    public void OnServerSelectResponse(bool success, string errorMessage)
    {
        if (success)
        {
            // The player counts as in game as soon as selection succeeds, before the gameplay
            // connection is made.
            isInGame = true;

            // Clearing the queue display to 0 of 0 calls the callback directly, so it must be set
            // before a successful selection arrives.
            LoginQueueCallback(0, 0);

            // The connection is started from a coroutine with the connect string saved before
            // selection, not from the response itself.
            StartCoroutine(DelayedStartMultiplayer(pendingConnectString));
        }
        else
        {
            if (ErrorCallback != null)
            {
                ErrorCallback(errorMessage, "ServerSelect");
            }
            // A failed selection always shuts down networking, even when no error callback is set
            // to show the reason.
            ShutdownNetwork();
        }
    }

    /// <summary>
    /// Leave the login screen, create the game UI and the object manager, then tell the server the game is loaded.
    /// </summary>
    public void HandleEnterLoginRegion()
    {
        // Only one move out of login is allowed; a second call from the game state throws.
        if (applicationState != AppState.Login)
        {
            throw new System.Exception("Going back to login map is not yet supported!");
        }

        // The login UI must be present in the scene, or FindObjectOfType returns null and Hide
        // throws.
        UnityEngine.Object.FindObjectOfType<LoginUI>().Hide();

        applicationState = AppState.Game;

        GameObject classGameUI = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/GameUI"));
        classGameUI.name = "GameUI";
        GameUI = (GameUI)classGameUI.GetComponent(typeof(GameUI));
        GameUI.DisableFixedUI();
        GameUI.ChatWindow = null;

        classGameUI.GetComponent<UIRoot>().scalingStyle = UIRoot.ScalingStyle.Flexible;


        GameObject objClientObjectManager = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ClientObjectManager"));
        objClientObjectManager.name = "ClientObjectManager";

        // The server is told the game is loaded only after the UI and object manager exist, so
        // messages that follow find them.
        GameClient.SendGameLoaded();
    }

    /// <summary>
    /// Show the loading screen and load the loading scene.
    /// </summary>
    /// <param name="loadingImage">Image shown on the loading screen</param>
    public void SwitchToLoadingScene(string loadingImage = null)
    {
        LoadingUI.LoadingImage = loadingImage;
        LoadingUI.BottomText = "Loading...";
        LoadingUI.LoadingProgress = 0f;
        IsExitingScene = true;
        // Preferences are written before the scene load so nothing is lost while the loading scene
        // replaces the current one.
        PlayerPrefs.Save();
        SceneManager.LoadScene("Loading");
        // The current region is cleared after the load call, so CurrentBundle returns null until a
        // new region is set.
        currentRegion = "";
    }

    /// <summary>
    /// Time to transfer. 
    /// 
    /// Start the loading screen or destroy our lingering objects, shut down the gameplay connection and connect to the destination.
    /// </summary>
    /// <param name="connectString">Destination connection string</param>
    /// <param name="regionAddress">Region address on the destination.</param>
    /// <param name="targetServer">Server we are sent to.  Same as the current region if only the location changes.</param>
    public void TransferRegion(string connectString, string regionAddress, string targetServer)
    {
        Debug.Log("[ApplicationController::TransferRegion] Recieved tranfer request. Destination: " + connectString + ", RegionAddr: " + regionAddress);

        RegionTransferInfo = new RegionTransfer {
            TargetRegion = regionAddress,
            TargetServer = targetServer
        };

        // A transfer to "Login" shows no loading screen and keeps the current objects; only the
        // connection is switched.
        if (targetServer != "Login")
        {
            // A different server gets the full loading screen; the same region only clears the
            // dynamic objects that are not part of the player.
            if (targetServer != currentRegion)
            {
                SwitchToLoadingScene();
            }
            else
            {
                OnSubregionTransfer();
            }
        }


        // The old gameplay processor is shut down before the delayed reconnect so two gameplay
        // connections never share the "ClientToGameplay" name.
        if (gameplayClient != null)
        {
            messageProcessor.ShutdownMessageProcessor("ClientToGameplay");
        }

        StartCoroutine(DelayedStartMultiplayer(connectString));
    }

    #region DynamicObjectStuff
    /// <summary>
    /// Destroy all dynamic objects that are not part of the local player.
    /// </summary>
    public void OnSubregionTransfer()
    {
        // The list is copied with ToArray because DestroyObject changes the collection while it is
        // being looped over.
        foreach (DynamicObject classObj in ClientObjectManager.Instance.AllDynamicObjects.ToArray())
        {
            if (ClientObjectManager.Instance.GetTopLevelObject(classObj) != GameObjectSingleton<ApplicationController>.Instance.Player)
            {
                ClientObjectManager.Instance.DestroyObject(classObj, false);
            }
        }
    }
    public void OnSceneUnloaded(SceneCollection collection, int cellX, int cellY, int cellZ)
    {
        // The cell rectangle runs along x and z; y is ignored. Example: cell (2, 0, 3) with 64 by
        // 64 cells gives a rect at (128, 192) sized 64 by 64.
        AARect2 aARect = new AARect2((float)(cellX * collection.xSize), (float)(cellZ * collection.zSize),
            (float)collection.xSize, (float)collection.zSize);
        ClientObjectManager.Instance.CollisionPathMap.RemoveAllPermanentEntries(aARect);
    }
    /// <summary>
    /// Send a store request through the game client, or hand it to the fallback when there is no client.
    /// </summary>
    /// <param name="command">Store command</param>
    /// <param name="storeId">Store the request is for</param>
    /// <param name="args">More Data if required for callback to server</param>
    public void DispatchStoreRequest(StoreCommand command, string storeId, object[] args)
    {
        if (gameClient != null)
        {
            gameClient.DispatchStoreRequest(command, storeId, args);
        }
        else
        {
            // With no game client the request is routed to the fallback with an empty third
            // argument and args are dropped.
            StoreRequestFallback(command, storeId, "");
        }
    }
    #endregion

    /// <summary>
    /// Point all streamers at the given transform and activate them
    /// </summary>
    /// <param name="target"></param>
    public void SetStreamerFocus(Transform target)
    {

        if (streamers != null)
        {
            foreach (Streamer classS in streamers)
            {
                classS.player = target;
                // Setting active here keeps the streamers running once reloading finishes.
                classS.streamerActive = true; //Make sure we are active for when we finish reloading.
            }
        }


    }

    private Streamer[] streamers;

    /// <summary>
    /// Does the current map have any streamers?
    /// </summary>
    /// <returns>true if there is at least one streamer</returns>
    public bool IsStreamedMap()
    {
        return streamers != null && streamers.Length > 0;
    }

    /// <summary>
    /// How many streamers are active?
    /// </summary>
    /// <returns></returns>
    public int CountActiveStreamers()
    {
        if (streamers != null)
        {
            return streamers.Count(streamer => streamer.streamerActive);
        }
        return 0;
    }

    /// <summary>
    /// Log out the player and shut down the network.
    /// Either quit the application, or reset the login state and, if asked, unload the custom bundles and load the login scene.
    /// </summary>
    /// <param name="quitApplication">if true, we exit the game</param>
    /// <param name="returnToLogin">if true, we exit to login and unload our bundles.</param>
    public void ExitGame(bool quitApplication, bool returnToLogin)
    {

        Debug.Log("[ApplicationController::ExitGame] Exiting game");

        // The exit flag is set before logout and shutdown, so code that checks it already sees the
        // exit while these steps run.
        IsExitingScene = true;
        if (Player != null)
        {
            Player.OnLogout();
        }

        ShutdownNetwork();
        if (quitApplication)
        {
            Application.Quit();
        }
        else
        {
            // When staying in the app, the login state is reset even if returnToLogin is false,
            // but then the current scene and bundles are kept.
            isInGame = false;
            pendingConnectString = null;
            applicationState = AppState.Login;
            if (returnToLogin)
            {
                if (bundleLoader != null)
                {
                    bundleLoader.UnloadCustomBundles();
                    // The loader is set to null after unloading so CurrentBundle reports no bundle
                    // until a new loader exists.
                    bundleLoader = null;
                }
                currentRegion = "";
                SceneManager.LoadScene("Login");
            }
        }
    }
}

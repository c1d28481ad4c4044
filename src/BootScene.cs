using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenFulcrum.EmbeddedBrowser;

/// <summary>
/// What the game's scenes and prefabs would hold, built in code: the boot objects, the Login and Loading scenes'
/// screens, and the prefabs the code loads by Resources path, each in its plainest working form.
/// </summary>
public static partial class BootScene
{
    public static void Build(string loginHost, int loginPort)
    {
        ApplicationController.LoginServerHost = loginHost;
        ApplicationController.LoginServerPort = loginPort;
        GameObject app = new GameObject("ApplicationController");
        app.AddComponent<ApplicationController>();
        // On the controller's object, which it keeps across scene loads.
        app.AddComponent<SteamModule>();
        RegisterPrefabs();
        SceneManager.sceneLoaded += OnSceneLoaded;
        // The intro plays its stages (a video, then a fade) and loads the Login scene.
        GameObject intro = new GameObject("Intro");
        intro.SetActive(false);
        Intro stages = intro.AddComponent<Intro>();
        stages.Stages = new[] { Child(intro, "Video"), Child(intro, "Logo") };
        stages.Stages[0].AddComponent<UnityEngine.Video.VideoPlayer>();
        TweenAlpha fade = stages.Stages[1].AddComponent<TweenAlpha>();
        fade.enabled = false;
        fade.duration = 0.5f;
        intro.SetActive(true);
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Login")
        {
            BuildLogin();
        }
        else if (scene.name == "Loading")
        {
            BuildLoading();
        }
        else if (mode == LoadSceneMode.Additive)
        {
            BuildRegion(scene);
            BuildDayNight(scene);
        }
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        return go;
    }

    private static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    private static UILabel Label(GameObject parent, string name, string text = "")
    {
        UILabel label = Add<UILabel>(parent, name);
        label.text = text;
        return label;
    }

    private static GameObject Button(GameObject parent, string name, string caption, GameObject target, string function)
    {
        GameObject button = Child(parent, name);
        button.AddComponent<BoxCollider>();
        button.AddComponent<UIImageButton>();
        Message(button, target, function, UIButtonMessage.Trigger.OnClick);
        Label(button, "Label", caption);
        return button;
    }

    // One of NGUI's messages on a button: the function sent to the target on that event (a click, the pointer onto it, off it ...).
    private static void Message(GameObject button, GameObject target, string function, UIButtonMessage.Trigger trigger)
    {
        UIButtonMessage message = button.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
        message.trigger = trigger;
    }

    // A slider or scroll bar the pointer drives: a widget of that size with a collider over it; a tall one runs top
    // to bottom.
    private static T Bar<T>(GameObject parent, string name, int width, int height) where T : UIProgressBar
    {
        T bar = Add<T>(parent, name);
        UIWidget extent = bar.gameObject.AddComponent<UIWidget>();
        extent.width = width;
        extent.height = height;
        bar.gameObject.AddComponent<BoxCollider>();
        extent.ResizeCollider();
        if (height > width)
        {
            bar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
        }
        return bar;
    }

    private static UIInput Input(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<BoxCollider>();
        UIInput input = go.AddComponent<UIInput>();
        input.label = Label(go, "Label");
        return input;
    }

    private static GameObject UIRootWithCamera(string name)
    {
        GameObject root = new GameObject(name);
        UIRootCamera(root);
        root.AddComponent<UIPanel>();
        return root;
    }

    private static void UIRootCamera(GameObject root)
    {
        root.layer = LayerMask.NameToLayer("UI");
        root.AddComponent<UIRoot>();
        // NGUI's 2D camera: it draws the UI layer over the world, in the root's pixel units.
        Camera camera = Add<Camera>(root, "Camera");
        camera.orthographic = true;
        camera.orthographicSize = 1f;
        camera.nearClipPlane = -10f;
        camera.farClipPlane = 10f;
        camera.cullingMask = 1 << root.layer;
        camera.clearFlags = CameraClearFlags.Depth;
        camera.depth = 1f;
        camera.gameObject.AddComponent<UICamera>();
    }

    /// <summary>
    /// The Login scene: the UI root, its camera and the login screen with the server list and the queue dialogs.
    /// </summary>
    private static void BuildLogin()
    {
        GameObject root = UIRootWithCamera("UI Root");
        GameObject screen = Child(root, "LoginUI");
        screen.SetActive(false);
        LoginUI login = screen.AddComponent<LoginUI>();
        login.ClientObjectManagerPrefab = ((GameObject)Resources.Load("Prefabs/ClientObjectManager")).GetComponent<ClientObjectManager>();
        login.CharacterServerNameLabel = Label(screen, "CharacterServerName");

        login.LoginPanel = Child(screen, "Login");
        Button(login.LoginPanel, "LoginButton", "Log in", screen, "OnLoginClicked");
        login.StatusLabel = Label(login.LoginPanel, "Status");

        login.AccountPanel = Child(screen, "Account");
        login.AccountMessageLabel = Label(login.AccountPanel, "Message");
        login.AccountNameInput = Input(login.AccountPanel, "AccountName");
        login.LinkTokenInput = Input(login.AccountPanel, "LinkToken");
        Button(login.AccountPanel, "CreateButton", "Create account", screen, "OnCreateAccountClicked");
        Button(login.AccountPanel, "LinkButton", "Link account", screen, "OnLinkAccountClicked");

        login.ServerList = BuildServerList(screen);

        GameObject queue = Child(screen, "QueueDialog");
        login.QueueDialog = queue.AddComponent<LoginQueueDialog>();
        login.QueueDialog.PositionLabel = Label(queue, "Position");
        Button(queue, "LeaveButton", "Leave queue", queue, "OnLeaveQueueClicked");

        GameObject wait = Child(screen, "WaitDialog");
        login.WaitDialog = wait.AddComponent<LoginWaitDialog>();
        login.WaitDialog.WaitLabel = Label(wait, "Message");
        Button(wait, "LeaveButton", "Leave", wait, "OnLeaveQueueClicked");
        screen.SetActive(true);

        GameObject eula = Child(root, "EULAPanel");
        eula.AddComponent<EULAPanel>();
        Button(eula, "AcceptButton", "Accept", eula, "OnAcceptClicked");
        Button(eula, "RulesButton", "Rules of conduct", eula, "OnCommunityClicked");
        Button(eula, "TermsButton", "Terms and conditions", eula, "OnEulaClicked");
        Button(eula, "PrivacyButton", "Privacy policy", eula, "OnPrivacyClicked");
    }

    /// <summary>
    /// The server list: rows with the children ServerListWidget fills, a typed address, tabs and the launch button.
    /// </summary>
    private static ServerListWidget BuildServerList(GameObject parent)
    {
        GameObject panel = Child(parent, "ServerList");
        ServerListWidget list = panel.AddComponent<ServerListWidget>();
        GameObject rows = Child(panel, "Rows");
        list.ServerEntries = new ServerEntryWidget[4];
        for (int i = 0; i < list.ServerEntries.Length; i++)
        {
            GameObject row = Child(rows, "Row" + i);
            row.AddComponent<BoxCollider>();
            list.ServerEntries[i] = row.AddComponent<ServerEntryWidget>();
            Message(row, panel, "OnServerListEntryClicked", UIButtonMessage.Trigger.OnClick);
            Message(row, null, "OnEntryMouseOver", UIButtonMessage.Trigger.OnMouseOver);
            Message(row, null, "OnEntryMouseOut", UIButtonMessage.Trigger.OnMouseOut);
            foreach (string column in new[] { "ServerName", "Players", "Ping" })
            {
                Label(row, column);
            }
            Child(row, "Lock");
            // Shown while the pointer is on the row, and while it is selected.
            Add<UISprite>(row, "Hover").spriteName = "RowHighlight";
            row.SetActive(false);
        }
        list.RetrievingEntry = Label(panel, "Retrieving", "Retrieving servers...").gameObject;
        list.CustomServerAddress = Input(panel, "Address");
        list.CustomConnectButton = Button(panel, "ConnectButton", "Connect", panel, "OnMultiplayerConnectClicked").GetComponent<UIImageButton>();
        list.LaunchButton = Button(panel, "LaunchButton", "Enter World", panel, "OnLaunchButtonClicked").GetComponent<UIImageButton>();
        // Named as OnTabClicked reads them; the column buttons as OnSort reads them.
        Button(panel, "Official", "Official", panel, "OnTabClicked");
        Button(panel, "Community", "Community", panel, "OnTabClicked");
        Button(panel, "ServerNameButton", "Server", panel, "OnSort");
        Button(panel, "PlayersButton", "Players", panel, "OnSort");
        Button(panel, "PingButton", "Ping", panel, "OnSort");
        list.NewsParent = Child(panel, "News");
        list.NewsLabel = Label(list.NewsParent, "Label");
        list.ServerDetailsLabel = Label(panel, "Details");
        list.StatusLabel = Label(panel, "StatusLabel");
        list.ScrollBar = Bar<UIScrollBar>(panel, "ScrollBar", 20, 200);
        list.OfficialSelectedSprite = Add<UISprite>(panel, "OfficialSelected");
        list.CommunitySelectedSprite = Add<UISprite>(panel, "CommunitySelected");
        return list;
    }

    /// <summary>
    /// The Loading scene: a UI root with the loading screen and its error dialog.
    /// </summary>
    private static void BuildLoading()
    {
        GameObject root = UIRootWithCamera("UI Root");
        GameObject screen = Child(root, "LoadingUI");
        screen.SetActive(false);
        LoadingUI loading = screen.AddComponent<LoadingUI>();
        loading.tipLabel = Label(screen, "Tip");
        loading.bottomLabel = Label(screen, "Bottom");
        loading.loadingBar = Add<UISlider>(screen, "LoadingBar");
        loading.loadingTexture = Add<UITexture>(screen, "LoadingImage");
        loading.ErrorDialog = Dialog(screen, "ErrorDialog");
        screen.SetActive(true);
    }

    private static UIPanel Dialog(GameObject parent, string name)
    {
        UIPanel dialog = Add<UIPanel>(parent, name);
        Label(Child(dialog.gameObject, "Title"), "TitleLabel");
        Label(dialog.gameObject, "BodyLabel");
        Button(dialog.gameObject, "Button", "OK", parent, null);
        dialog.gameObject.SetActive(false);
        return dialog;
    }

    /// <summary>
    /// The prefabs the code instantiates by Resources path.
    /// </summary>
    private static void RegisterPrefabs()
    {
        GameObject manager = Prefab("Prefabs/ClientObjectManager");
        ClientObjectManager objects = manager.AddComponent<ClientObjectManager>();
        objects.ClientObjectLibrary = new[] { null, "Prefabs/WorldObjects/Player", "Prefabs/WorldObjects/Signpost", "Prefabs/WorldObjects/Chest", "Prefabs/WorldObjects/Villager" };
        objects.ClientObjectLibraryCache = new GameObject[objects.ClientObjectLibrary.Length];
        objects.EffectsLibrary = new GameObject[0];
        objects.DecalsLibrary = new GameObject[0];
        Prefab(objects.ClientObjectLibrary[1]).AddComponent<Mobile>();
        Prefab(objects.ClientObjectLibrary[2]).AddComponent<ClientObject>();
        Prefab(objects.ClientObjectLibrary[3]).AddComponent<ClientObject>();
        Prefab(objects.ClientObjectLibrary[4]).AddComponent<Mobile>();

        // The rig follows the player; CameraRotationPoint turns the zoom path, which places CameraPosition.
        GameObject rig = Prefab("Prefabs/CameraPrefab");
        InputController input = rig.AddComponent<InputController>();
        input.ReleaseCameraPath = Add<ZoomCameraSpline>(Add<CameraRotation>(rig, "CameraRotationPoint").gameObject, "CameraPath");
        foreach (float distance in new[] { 4f, 16f })
        {
            Transform node = Child(input.ReleaseCameraPath.gameObject, "Node").transform;
            node.localPosition = new Vector3(0f, distance, -distance);
            node.localRotation = Quaternion.Euler(45f, 0f, 0f);
        }
        GameObject eye = Child(Child(rig, "CameraPosition"), "Main Camera");
        input.ReleaseCameraPath.AssignedCameraTrans = eye.transform.parent;
        eye.tag = "MainCamera";
        eye.AddComponent<Camera>().cullingMask = ~(1 << LayerMask.NameToLayer("UI"));
        Add<FMODUnity.StudioListener>(eye, "FMODListener");
        BuildRig(input);

        BuildGameUI(Prefab("Prefabs/UI/GameUI"));
        BuildWorld(objects);
        BuildStaff(input, objects);
        BuildProps(objects);
    }

    /// <summary>
    /// What the input and camera jobs add to the camera rig (BootScene.Hud.cs).
    /// </summary>
    static partial void BuildRig(InputController input);

    /// <summary>
    /// What the region and object-event jobs add to the prefabs (BootScene.World.cs).
    /// </summary>
    static partial void BuildWorld(ClientObjectManager objects);

    /// <summary>
    /// What the staff tools find (BootScene.Staff.cs): the free and fly cameras on the rig, the transform editor, the
    /// no-draw marker; and the day/night cycle of each region scene.
    /// </summary>
    static partial void BuildStaff(InputController input, ClientObjectManager objects);

    static partial void BuildDayNight(Scene scene);

    // A widget prefab: on the UI layer, as the children Child builds under it are.
    private static GameObject UIPrefab(string name)
    {
        GameObject prefab = EngineHost.CreatePrefab(name);
        prefab.layer = LayerMask.NameToLayer("UI");
        return prefab;
    }

    /// <summary>
    /// The world objects that show properties and states, and the HUD's tracking arrows (BootScene.Props.cs).
    /// </summary>
    static partial void BuildProps(ClientObjectManager objects);

    private static GameObject Prefab(string path)
    {
        GameObject prefab = EngineHost.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1));
        EngineHost.RegisterResource(path, prefab);
        return prefab;
    }

    /// <summary>
    /// The game's UI root: the panel manager with its anchors, the default tooltip, the HUD with the chat window.
    /// </summary>
    private static void BuildGameUI(GameObject root)
    {
        UIRootCamera(root);
        GameUI ui = root.AddComponent<GameUI>();
        root.AddComponent<FloatingPanelManager>();
        foreach (UIAnchor.AnchorPosition side in System.Enum.GetValues(typeof(UIAnchor.AnchorPosition)))
        {
            Add<UIAnchor>(root, side + "Anchor").side = side;
        }
        ui.TopLeftAnchor = root.transform.Find("TopLeftAnchor").GetComponent<UIAnchor>();
        Tooltip tooltip = Add<Tooltip>(root, "TooltipDefault");
        tooltip.text = Label(tooltip.gameObject, "Text");
        tooltip.titleText = Label(tooltip.gameObject, "Title");
        tooltip.background = Add<UISprite>(tooltip.gameObject, "Background");
        ui.HUDParent = Child(root, "HUD");
        ui.CommonUIParent = Child(root, "CommonUI");
        ui.EditModeHUDParent = Child(root, "EditModeHUD");
        ui.EditModeHUDParent.SetActive(false);
        ui.OverheadPanelParent = Child(root, "OverheadPanels");
        ui.VersionLabel = Label(ui.CommonUIParent, "Version");
        ui.ChatWindow = BuildChatWindow(ui.HUDParent);
        ui.ObjectOverheadPanelPrefab = BuildOverheadPanel();
        ui.OverheadChatElementPrefab = UIPrefab("OverheadChatElement");
        ui.OverheadChatElementPrefab.AddComponent<UILabel>();
        ui.OverheadChatElementPrefab.AddComponent<TweenAlpha>();
        ui.InGameStorePanel = BuildStore(ui.CommonUIParent);
        BuildSettingsButton(ui.HUDParent);
        BuildWindows(ui);
        BuildHud(ui);
        BuildMessagePanels(ui);
        BuildPanels(ui);
    }

    /// <summary>
    /// The panel manager's window prefabs (BootScene.Windows.cs), the HUD panels (BootScene.Hud.cs) and the message
    /// banners (BootScene.Messages.cs).
    /// </summary>
    static partial void BuildWindows(GameUI ui);

    static partial void BuildHud(GameUI ui);

    static partial void BuildMessagePanels(GameUI ui);

    /// <summary>
    /// The hidden store panel: InputController asks its browser whether it takes input (only while the store is open).
    /// </summary>
    private static InGameStore BuildStore(GameObject parent)
    {
        InGameStore store = Add<InGameStore>(parent, "InGameStore");
        PointerUIGUI browser = Add<PointerUIGUI>(store.gameObject, "Browser");
        browser.enableInput = false;
        typeof(InGameStore).GetField("uiGui", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(store, browser);
        store.gameObject.SetActive(false);
        return store;
    }

    /// <summary>
    /// The panel over each object's head: name, title, icons, quick key and the health bars.
    /// </summary>
    private static GameObject BuildOverheadPanel()
    {
        GameObject prefab = UIPrefab("OverheadPanel");
        OverheadPanel panel = prefab.AddComponent<OverheadPanel>();
        panel.FactionIcons = new OverheadPanel.IconEntry[0];
        panel.StatusIcons = new OverheadPanel.IconEntry[0];
        Label(prefab, "DisplayName").gameObject.AddComponent<TweenAlpha>();
        Label(prefab, "Title").gameObject.AddComponent<TweenAlpha>();
        panel.IconParent = Child(prefab, "Icons").transform;
        panel.FactionIconSprite = Add<UISprite>(panel.IconParent.gameObject, "Faction");
        panel.FactionIconSprite.gameObject.AddComponent<TweenAlpha>();
        panel.StatusIconSprite = Add<UISprite>(panel.IconParent.gameObject, "Status");
        panel.StatusIconSprite.gameObject.AddComponent<TweenAlpha>();
        panel.QuickKeyUI = Child(prefab, "QuickKey");
        Add<UISprite>(panel.QuickKeyUI, "Glow");
        Label(panel.QuickKeyUI, "Key");
        panel.QuickKeyUI.SetActive(false);
        GameObject bars = Child(prefab, "StatusBars");
        bars.AddComponent<MobileStatusBars>();
        bars.AddComponent<TweenAlpha>();
        foreach (string bar in new[] { "HealthBar", "BossHealthBar", "PartyHealthBar", "GuildHealthBar" })
        {
            Add<UISlider>(bars, bar);
        }
        return prefab;
    }

    /// <summary>
    /// The menu button (also opened by Esc): its context menu lists Settings ... Logout, Exit.
    /// </summary>
    private static void BuildSettingsButton(GameObject parent)
    {
        GameObject button = Child(parent, "SettingsButton");
        button.AddComponent<BoxCollider>();
        button.AddComponent<SettingsButton>();
        GameObject menu = Child(button, "ContextMenu");
        Add<UISprite>(menu, "Background");
        GameObject item = UIPrefab("ContextMenuItem");
        item.AddComponent<BoxCollider>();
        item.AddComponent<UIButtonMessage>().functionName = "OnClick";
        Label(item, "Label");
        menu.AddComponent<ContextMenuPanel>().ContextMenuItemPrefab = item;
    }

    private static ChatWindow BuildChatWindow(GameObject parent)
    {
        GameObject go = Child(parent, "ChatWindow");
        ChatWindow chat = go.AddComponent<ChatWindow>();
        chat.MainAlphaComp = go.AddComponent<TweenAlpha>();
        Add<UISprite>(Child(go, "MainElements"), "ChatBG");
        GameObject lines = Child(go, "Lines");
        chat.ChatLines = new GameObject[8];
        for (int i = 0; i < chat.ChatLines.Length; i++)
        {
            chat.ChatLines[i] = Child(lines, "Line" + i);
            chat.ChatLines[i].AddComponent<TweenAlpha>();
            UILabel label = Label(chat.ChatLines[i], "Label");
            label.overflowMethod = UILabel.Overflow.ResizeHeight;
            label.fontSize = ChatWindow.ChatFontSize;
            label.spacingY = 6;
        }
        chat.ScrollBar = Bar<UIScrollBar>(go, "ScrollBar", 20, 200);
        chat.LockSprite = Add<UISprite>(go, "Lock");
        chat.LockSprite.gameObject.AddComponent<BoxCollider>();
        Message(chat.LockSprite.gameObject, go, "OnLockClicked", UIButtonMessage.Trigger.OnClick);
        Button(go, "ScrollUpButton", "Up", go, "OnScrollUpClicked");
        Button(go, "ScrollDownButton", "Down", go, "OnScrollDownClicked");
        chat.ChatEntryInput = Input(go, "Input");
        chat.ChatButton = Button(go, "ChatButton", "Chat", go, "OnChatClicked").AddComponent<UIButtonColor>();
        chat.ChatButton.gameObject.AddComponent<UIWidget>();
        chat.SystemButton = Button(go, "SystemButton", "System", go, "OnSystemClicked").AddComponent<UIButtonColor>();
        chat.SystemButton.gameObject.AddComponent<UIWidget>();
        return chat;
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using ZenFulcrum.EmbeddedBrowser;

/// <summary>
/// Input, camera, HUD, settings and store from the start. No test may leave an error in the log.
/// </summary>
public class HudTests : ErrorFreeTests
{
    const string Hud = ClientSession.Hud;
    const string Settings = "/MapData/GameUI/CommonUI/SettingsPanel/";
    const string Panels = "/MapData/GameUI/TopLeftAnchor/";

    static ApplicationController App => GameObjectSingleton<ApplicationController>.Instance;

    static int Count(ClientSession session, string route) => session.Server.Received.Count(r => r == route);

    internal static void OpenSettings(ClientSession session, string tab)
    {
        session.Do("click " + Hud + "SettingsButton", "click " + Hud + "SettingsButton/ContextMenu/Settings", "wait 0.1", "click " + Settings + "Tabs/" + tab);
    }

    static void Click(ClientSession session, int button) => session.Do("hold Mouse" + button, "wait 0.05", "release Mouse" + button, "wait 0.05");

    // Enters the world and waits for the villager.
    static LocalPlayer Enter(ClientSession session)
    {
        LocalPlayer player = session.EnterWorld();
        session.Until(() => Villager != null);
        return player;
    }

    static DynamicObject Villager => ClientObjectManager.Instance.GetDynamicObjectById(2003);

    static float Flat(Vector3 position) => new Vector2(position.x, position.z).magnitude;

    [Fact]
    public void AHeldMovementKeyMovesThePlayerAndReleasingItStops()
    {
        using var session = new ClientSession();
        LocalPlayer player = Enter(session);
        OpenSettings(session, "Mouse");
        session.Do("click " + Settings + "MousePage/WASD");
        Assert.Equal(KeyCode.W, InputController.Instance.GetKeyMappingById("Forward").ActiveKey);
        Vector3 start = player.transform.position;
        session.Do("hold W", "wait 0.6");
        Assert.True(player.transform.position.z - start.z > 0.3f);
        Assert.True(Count(session, "Gameplay.PlayerMove") > 2);
        session.Do("release W", "wait 0.2");
        Vector3 stopped = player.transform.position;
        int moves = Count(session, "Gameplay.PlayerMove");
        session.Do("wait 0.3");
        Assert.Equal(stopped, player.transform.position);
        Assert.Equal(moves, Count(session, "Gameplay.PlayerMove"));
    }

    [Fact]
    public void HoldingTheRightButtonRunsTowardTheMouse()
    {
        using var session = new ClientSession();
        LocalPlayer player = Enter(session);
        Vector3 start = player.transform.position;
        session.Do("move 1900 540", "hold Mouse1", "wait 0.5");
        Assert.True(player.transform.position.x - start.x > 0.3f);
        Assert.True(session.Received("Gameplay.PlayerMove"));
        session.Do("release Mouse1", "wait 0.1");
        Vector3 stopped = player.transform.position;
        session.Do("wait 0.3");
        Assert.Equal(stopped, player.transform.position);
    }

    [Fact]
    public void ClickingTheVillagerWithPathfindingOnTargetsItAndWalksThere()
    {
        using var session = new ClientSession();
        LocalPlayer player = Enter(session);
        OpenSettings(session, "Mouse");
        session.Do("click " + Settings + "MousePage/Pathfinding", "click " + Settings + "CloseButton");
        Assert.True(InputController.Instance.PathfindingEnabled);
        session.Do("move /Object2003-Villager");
        Click(session, 0);
        Assert.Same(Villager, InputController.Instance.CurrentTarget);
        Assert.True(session.Until(() => player.IsInInteractRange(Villager.ClientObjectProxy)));
        Assert.True(session.Received("Gameplay.PlayerMove"));
    }

    [Fact]
    public void TabTargetsTheVillagerWhichTheTargetPanelShowsAndEscapeClearsIt()
    {
        using var session = new ClientSession();
        Enter(session);
        session.Do("key G", "key Tab", "wait 0.1");
        Assert.Same(Villager, InputController.Instance.CurrentTarget);
        Assert.Contains(Hud + "TargetPanel/Name: Villager", session.Screen());
        Assert.Contains(Hud + "TargetPanel/HealthBar: [75%]", session.Screen());
        // Combat with the villager targeted is an attack: its number rises over it, the line shows in the chat.
        session.Do("key Space");
        Assert.True(session.Shows("/MapData/GameUI/OverheadPanels/OverheadPanel2003/OverheadCombatElement(Clone): -5"));
        Assert.True(session.Shows(Hud + "TargetPanel/HealthBar: [70%]"));
        Assert.Contains(Hud + "ChatWindow/Lines/0/Label: [System] You hit the Villager for 5.", session.Screen());
        session.Do("key Escape", "wait 0.1");
        Assert.Null(InputController.Instance.CurrentTarget);
        Assert.DoesNotContain("TargetPanel", session.Screen());
        Assert.False(GameObject.Find(Hud + "SettingsButton/ContextMenu"));
        session.Do("key Escape", "wait 0.1");
        Assert.True(GameObject.Find(Hud + "SettingsButton/ContextMenu"));
    }

    [Fact]
    public void AbilitiesPutOrDraggedOnTheActionBarRunByKeyOrClickAndCoolDown()
    {
        using var session = new ClientSession();
        Enter(session);
        // The page is the game's static: another test of this process may have turned it.
        HotbarSlot.CurrentPage = 0;
        session.Do("key L");
        Assert.True(session.Until(() => GameObject.Find(Panels + "DynamicWindow(PrestigeBook)/0") != null));
        session.Do("click " + Panels + "DynamicWindow(PrestigeBook)/0");
        Assert.True(session.Shows(Hud + "ActionPanel/Ability1/Icon/IconText: Fireball"));
        Assert.Contains(Hud + "ActionPanel/Ability1/Icon/Hotkey: 1", session.Screen());
        // Heal dragged from the book (a press and a move of over 40 pixels on it) onto the second slot; a click runs it.
        const string Heal = Panels + "DynamicWindow(PrestigeBook)/Square[1]";
        session.Do("move " + Heal + " -20 0", "hold Mouse0", "move " + Heal + " 22 0", "move " + Hud + "ActionPanel/Ability2", "release Mouse0");
        Assert.True(session.Shows(Hud + "ActionPanel/Ability2/Icon/IconText: Heal"));
        session.Do("hold Mouse0", "release Mouse0");
        Assert.True(session.Shows(Hud + "ProgressBarPanel/ProgressBar/Label: Heal"));
        // The next cast waits for Heal's, which holds the action lock.
        session.Do("key Tab");
        Assert.True(session.Until(() => !InputController.Instance.IsCasting));
        session.Do("key Alpha1");
        Assert.True(session.Shows(Hud + "ProgressBarPanel/ProgressBar/Label: Fireball"));
        Assert.True(session.Shows("/MapData/GameUI/OverheadPanels/OverheadPanel2003/OverheadCombatElement(Clone): -12"));
        Assert.Contains(Hud + "ChatWindow/Lines/0/Label: [System] Your Fireball hits the Villager for 12.", session.Screen());
        UISlider cooldown = GameObject.Find(Hud + "ActionPanel/Ability1/Icon/CooldownSlider").GetComponent<UISlider>();
        Assert.True(session.Until(() => cooldown.value > 0.5f && !InputController.Instance.IsCasting));
        session.Do("key Alpha1");
        Assert.True(session.Shows("Fireball is not ready."));
        // With the settings open the slots show their numbers, filled or empty.
        OpenSettings(session, "Options");
        Assert.True(session.Shows(Hud + "ActionPanel/Ability1/Icon/SlotText: 1"));
        Assert.Contains(Hud + "ActionPanel/Ability3/Slot/SlotText: 3", session.Screen());
    }

    [Fact]
    public void WindowPositionsAndUnitFramesAreKeptFromOneEntryToTheNextUntilReset()
    {
        using var session = new ClientSession(new GameServer.ServerOptions { CharacterClass = "God" });
        Enter(session);
        session.Do("key K");
        const string Handle = Panels + "DynamicWindow(SkillWindow)/Default/Handle";
        Assert.True(session.Until(() => GameObject.Find(Handle) != null));
        session.Do("move " + Handle, "hold Mouse0", "move " + Handle + " 200 -100", "release Mouse0");
        // A god drags the villager out into a unit frame.
        session.Do("move /Object2003-Villager", "hold Mouse0", "move /Object2003-Villager 60 -40", "release Mouse0");
        Assert.True(session.Shows("UnitFrame(UnitFrame2003)/Name: Villager"));
        session.Do("click " + Hud + "SettingsButton", "click " + Hud + "SettingsButton/ContextMenu/Logout");
        session.Until(() => GameObject.Find("/MapData") == null);
        Enter(session);
        Assert.True(session.Shows("UnitFrame(UnitFrame2003)/HealthBar: [75%]"));
        session.Do("key K");
        Assert.True(session.Shows(Panels + "DynamicWindow(SkillWindow): [window at 500,-260]"));
        OpenSettings(session, "Options");
        session.Do("click " + Settings + "ResetWindowsButton", "key K", "wait 0.2", "key K");
        Assert.True(session.Shows(Panels + "DynamicWindow(SkillWindow): [window at 300,-160]"));
    }

    [Fact]
    public void PetsChallengeAndCustomActionsAreAnswered()
    {
        using var session = new ClientSession();
        Enter(session);
        session.Do("click " + Hud + "PetsButton");
        Assert.True(session.Shows("You have no pets."));
        session.Do("click " + Hud + "MenuBar/ChallengeButton");
        Assert.True(session.Shows(Panels + "DynamicWindow(ChallengeWindow)/ProgressBarSeason ends/Label: Season ends"));
        InputController.Instance.GetKeyMappingById("CustomAction3").Remap(KeyCode.P);
        session.Do("key P");
        Assert.True(session.Shows("Custom action 3."));
    }

    [Fact]
    public void AServerTargetRequestIsAnsweredByTargetingSelf()
    {
        using var session = new ClientSession();
        LocalPlayer player = Enter(session);
        session.Do("type " + Hud + "ChatWindow/Input /requesttarget dynobject", "key Return");
        Assert.True(session.Shows(Hud + "TargetObjPanel: Select a target"));
        Assert.Contains("/MapData/GameUI/OverheadPanels/OverheadPanel" + player.ObjectId + "/QuickKey/Key: G", session.Screen());
        session.Do("key G");
        Assert.True(session.Shows(Hud + "InfoMessages/Line2: Target " + player.ObjectId));
        Assert.DoesNotContain("TargetObjPanel", session.Screen());
        Assert.Equal(InputController.TargetRequestType2.None, InputController.Instance.TargetRequestType);
    }

    [Fact]
    public void EscapeDeclinesALocationRequestAndKeepsTheTarget()
    {
        using var session = new ClientSession();
        Enter(session);
        session.Do("key Tab", "wait 0.1", "type " + Hud + "ChatWindow/Input /requesttarget loc", "key Return");
        Assert.True(session.Shows(Hud + "TargetLocPanel: Select a location"));
        session.Do("key Escape");
        Assert.True(session.Shows(Hud + "InfoMessages/Line2: Target cancelled"));
        Assert.DoesNotContain("TargetLocPanel", session.Screen());
        Assert.Same(Villager, InputController.Instance.CurrentTarget);
    }

    [Fact]
    public void ArrowKeysTurnTheCameraZResetsItAndTheWheelZooms()
    {
        using var session = new ClientSession();
        Enter(session);
        Transform rotation = InputController.Instance.CameraRotator2.transform;
        float before = rotation.eulerAngles.y;
        session.Do("hold LeftArrow", "wait 0.3", "release LeftArrow");
        Assert.NotEqual(before, rotation.eulerAngles.y);
        session.Do("key Z", "wait 0.1");
        Assert.Equal(315f, rotation.eulerAngles.y, 1);
        float distance = InputController.Instance.cameraDistanceFromLook;
        session.Do("move 900 500", "wheel 0.2", "wait 0.1");
        Assert.True(InputController.Instance.cameraDistanceFromLook < distance - 1f);
    }

    [Fact]
    public void StatusBarsShowTheStatsTheServerSent()
    {
        using var session = new ClientSession();
        LocalPlayer player = Enter(session);
        Assert.True(session.Shows(Hud + "StatusBars/HealthBar/Label: 75"));
        string screen = session.Screen();
        Assert.Contains(Hud + "StatusBars/ManaBar/Label: 40", screen);
        Assert.Contains(Hud + "StatusBars/StaminaBar/Label: 100", screen);
        Assert.Equal(0.75f, GameObject.Find(Hud + "StatusBars/HealthBar").GetComponent<UISlider>().value, 3);
        UISlider overhead = GameObject.Find("/MapData/GameUI/OverheadPanels/OverheadPanel2003/StatusBars/HealthBar").GetComponent<UISlider>();
        Assert.True(session.Until(() => overhead.value == 0.75f));
    }

    [Fact]
    public void HudButtonsSendTheirCommandsAndShowTheirState()
    {
        using var session = new ClientSession();
        LocalPlayer player = Enter(session);
        int page = HotbarSlot.CurrentPage, chats = Count(session, "Gameplay.ChatMessage");
        session.Do("click " + Hud + "CombatToggle", "click " + Hud + "AggressiveStance", "click " + Hud + "PetsButton",
            "click " + Hud + "ActionPanel/PageUp", "click " + Hud + "WalkRunToggle", "key F12", "wait 0.1");
        Assert.True(session.Until(() => Count(session, "Gameplay.ChatMessage") == chats + 3));
        Assert.Equal((page + 1) % HotbarSlot.PageSize, HotbarSlot.CurrentPage);
        string screen = session.Screen();
        Assert.Contains(Hud + "ActionPanel/Page: " + (HotbarSlot.CurrentPage + 1), screen);
        Assert.Contains(Hud + "WalkRunToggle/Walk: Walk", screen);
        Assert.True(player.IsWalking);
        Assert.True(App.GameUI.GetComponent<DebugUI>().enabled);
        session.Do("key Period", "wait 0.1");
        Assert.True(player.IsRunning);
    }

    [Fact]
    public void HoldingControlShowsTheObjectsNames()
    {
        using var session = new ClientSession();
        Enter(session);
        session.Do("hold LeftControl");
        Assert.True(session.Shows(Hud + "ObjectHandles/ObjectHandle2001/Label: Signpost"));
        Assert.Contains(Hud + "ObjectHandles/ObjectHandle2002/Label: Chest", session.Screen());
        session.Do("release LeftControl");
        Assert.True(session.Until(() => !session.Screen().Contains("ObjectHandle")));
    }

    [Fact]
    public void TheMinimapLockIsSavedAndAppliedOnTheNextEntry()
    {
        using var session = new ClientSession();
        Enter(session);
        Camera map = InputController.Instance.transform.Find("MinimapCamera").GetComponent<Camera>();
        session.Do("click " + Hud + "Minimap/ZoomIn");
        Assert.Equal(20f, map.orthographicSize);
        Assert.True(Minimap.Instance.RotationLocked);
        session.Do("click " + Hud + "Minimap/LockButton");
        Assert.Equal(0, PlayerPrefs.GetInt("MinimapLock"));
        session.Do("click " + Hud + "SettingsButton", "click " + Hud + "SettingsButton/ContextMenu/Logout");
        session.Until(() => GameObject.Find("/MapData") == null);
        session.EnterWorld();
        Assert.True(session.Until(() => Minimap.Instance != null && GameObject.Find(Hud + "Minimap")));
        session.Do("wait 0.1");
        Assert.False(Minimap.Instance.RotationLocked);
    }

    [Fact]
    public void TheControlSchemeAndUiScaleAreSavedAndAppliedAfterAReload()
    {
        using var session = new ClientSession();
        Enter(session);
        OpenSettings(session, "Mouse");
        session.Do("click " + Settings + "MousePage/WASD", "click " + Settings + "Tabs/Options", "move " + Settings + "OptionsPage/Scale",
            "hold Mouse0", "move " + Settings + "OptionsPage/Scale 150 0", "release Mouse0");
        Assert.Equal("WASD", PlayerPrefs.GetString("mouseControlScheme"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("uiScale"));
        session.Do("click " + Settings + "LogoutButton");
        session.Until(() => GameObject.Find("/MapData") == null);
        Enter(session);
        Assert.Equal(InputController.ControlScheme.WASD, InputController.Instance.CurControlScheme);
        Assert.Equal(KeyCode.W, InputController.Instance.GetKeyMappingById("Forward").ActiveKey);
        Assert.Equal(768, App.GameUI.RootPanel.manualHeight);
    }

    [Fact]
    public void AnApplyThatLeavesFullscreenAloneKeepsTheWindowedSizeForALaterUntick()
    {
        using var session = new ClientSession();
        Enter(session);
        Assert.True(Screen.fullScreen);
        OpenSettings(session, "Graphics");
        session.Do("click " + Settings + "GraphicsPage/ApplyButton", "wait 0.1", "click " + Settings + "GraphicsPage/Fullscreen",
            "click " + Settings + "GraphicsPage/ApplyButton", "wait 0.1");
        Assert.False(Screen.fullScreen);
        Assert.Equal(1024, Screen.width);
    }

    [Fact]
    public void AKeyIsReboundAndEscapeWhileRebindingClearsItWithoutOpeningTheMenu()
    {
        using var session = new ClientSession();
        Enter(session);
        OpenSettings(session, "Keyboard");
        const string Row = Settings + "KeyboardPage/List/KeyboardControlEntry";
        session.Do("click " + Row);
        Assert.True(GameObject.Find(Settings + "RemapDialog"));
        session.Do("key P", "wait 0.1");
        InputController.KeyMapping combat = InputController.Instance.GetKeyMappingById("ToggleCombatModeAction");
        Assert.Equal(KeyCode.P, combat.ActiveKey);
        Assert.Equal("P", PlayerPrefs.GetString("MappingToggleCombatModeAction"));
        Assert.Contains(Row + "/Key: P", session.Screen());
        int chats = Count(session, "Gameplay.ChatMessage");
        session.Do("key Space", "wait 0.1", "key P");
        Assert.True(session.Until(() => Count(session, "Gameplay.ChatMessage") == chats + 1));
        session.Do("click " + Row, "key Escape", "wait 0.1");
        Assert.Equal(KeyCode.None, combat.ActiveKey);
        Assert.False(GameObject.Find(Settings + "RemapDialog"));
        Assert.False(GameObject.Find(Hud + "SettingsButton/ContextMenu"));
        session.Do("click " + Settings + "KeyboardPage/ResetButton");
        Assert.Equal(KeyCode.Space, combat.ActiveKey);
    }

    [Fact]
    public void TheShopButtonOpensTheServersStoreAndAPurchaseStaysUnpaid()
    {
        using var session = new ClientSession();
        Enter(session);
        var replies = new List<(StoreCommand Command, string Id, string Result)>();
        App.StoreRequestFallback += (command, id, result) => replies.Add((command, id, result));
        // The server answers OpenStore with the store's address, which the router hands to the store panel.
        session.Do("click " + Hud + "ShopButton");
        Browser page = App.GameUI.InGameStorePanel.GetComponentInChildren<Browser>(true);
        Assert.True(session.Until(() => page.Url == "http://127.0.0.1:" + session.Server.Port + "/store"));
        Assert.True(App.GameUI.InGameStorePanel.GetEnableInput());
        Assert.True(session.Until(() => replies.Any(r => r.Command == StoreCommand.GET_USER_DATA)));
        var functions = (Dictionary<string, Browser.JSCallback>)typeof(Browser).GetField("functions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
        functions["unityRequest"](JSONNode.Parse("[\"req1\", [\"purchase\", {\"itemId\": \"cloak\", \"currencyType\": 1}]]"));
        Assert.True(session.Received("Gameplay.IGSPurchaseItem"));
        Assert.True(session.Until(() => replies.Any(r => r.Command == StoreCommand.PURCHASE_ITEM)));
        var purchase = replies.First(r => r.Command == StoreCommand.PURCHASE_ITEM);
        Assert.Equal("req1", purchase.Id);
        Assert.Contains("unpaid", purchase.Result);
        session.Do("click /MapData/GameUI/CommonUI/InGameStore/CloseButton", "wait 0.1");
        Assert.False(App.GameUI.InGameStorePanel.gameObject.activeSelf);
    }

    [Fact]
    public void AnEventFromTheServerShowsABannerAndTheNextQueuedEventAfterItFades()
    {
        using var session = new ClientSession();
        Enter(session);
        session.Do("type " + Hud + "ChatWindow/Input /event Festival", "key Return", "type " + Hud + "ChatWindow/Input /event Storm", "key Return");
        Assert.True(session.Shows(Hud + "EventMessage/Contents/Label: Festival"));
        Assert.True(session.Until(() => session.Screen().Contains(Hud + "EventMessage/Contents/Label: Storm"), 7f));
    }

    [Fact]
    public void StuckPutsAMovedPlayerBackWhereTheServerSays()
    {
        using var session = new ClientSession();
        LocalPlayer player = Enter(session);
        session.Do("move 960 1060", "hold Mouse1", "wait 1.5", "release Mouse1", "wait 0.1");
        Assert.True(Flat(player.transform.position) > 1.2f);
        int moves = Count(session, "Gameplay.PlayerMove");
        session.Do("click " + Hud + "SettingsButton", "click " + Hud + "SettingsButton/ContextMenu/Stuck");
        Assert.True(session.Until(() => Flat(player.transform.position) < 0.1f));
        session.Do("wait 0.3");
        Assert.True(Flat(player.transform.position) < 0.1f);
        Assert.Equal(moves, Count(session, "Gameplay.PlayerMove"));
    }
}

using System.Reflection;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;

public static partial class BootScene
{
    /// <summary>
    /// The camera rig's minimap camera, and the mouse-over colliders the world input picks objects by.
    /// </summary>
    static partial void BuildRig(InputController input)
    {
        // An orthographic size of 30 is half the view height, so the minimap shows 60 world units
        // top to bottom and, on the square texture, 60 across. On 256 pixels that is about 4.3
        // pixels per unit. The 16 is the texture's depth-buffer bits.
        Camera map = Add<Camera>(input.gameObject, "MinimapCamera");
        map.orthographic = true;
        map.orthographicSize = 30f;
        map.targetTexture = new RenderTexture(256, 256, 16);
        map.gameObject.AddComponent<MinimapCamera>();
        // These edits land on the prefab assets loaded from Resources, so they apply to every
        // instance spawned from them afterwards. Instances already in the scene are separate
        // copies and keep their old shape.
        foreach (string path in new[] { "Prefabs/WorldObjects/Signpost", "Prefabs/WorldObjects/Chest", "Prefabs/WorldObjects/Villager" })
        {
            GameObject pick = Child((GameObject)Resources.Load(path), "PickerBounds");
            // The layer marks the box for the mouse-over pick. The centre is lifted half a unit so
            // the box sits above the object's pivot rather than around it.
            pick.layer = PositionConverter.MouseOverLayer;
            pick.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
        }
        // Fades the scenery between the camera and the local player, whose collider it reads (a possessed villager's too).
        input.gameObject.AddComponent<ObjectTransparencyController>();
        // The villager is listed with the player because the controller above also reads a
        // possessed villager's collider.
        foreach (string path in new[] { "Prefabs/WorldObjects/Player", "Prefabs/WorldObjects/Villager" })
        {
            Add<BoxCollider>((GameObject)Resources.Load(path), "Collider");
        }
    }

    /// <summary>
    /// The HUD panels: status bars, target-request hints, info lines, hotbar pages, combat, stance and option
    /// buttons, the minimap, object name plates, the shop button; the settings panel; the store's page and its
    /// bridge; the FPS overlay.
    /// </summary>
    static partial void BuildHud(GameUI ui)
    {
        GameObject hud = ui.HUDParent;
        GameObject bars = Child(hud, "StatusBars");
        foreach (string bar in new[] { "HealthBar", "ManaBar", "StaminaBar" })
        {
            Label(Add<UISlider>(bars, bar).gameObject, "Label");
        }
        ui.StatusBarPanel = bars.AddComponent<PlayerStatusBars>();
        ui.TargetObjPanel = Label(hud, "TargetObjPanel", "Select a target").gameObject;
        ui.TargetLocPanel = Label(hud, "TargetLocPanel", "Select a location").gameObject;
        ui.TargetObjPanel.SetActive(false);
        ui.TargetLocPanel.SetActive(false);

        ui.InfoSystemMessagePanel = Add<InfoSystemMessagePanel>(hud, "InfoMessages");
        // Three info lines, Line0 to Line2, each with a 5-second alpha tween. The loop follows the
        // array length, so resizing the array is enough to change the line count.
        ui.InfoSystemMessagePanel.Labels = new UILabel[3];
        for (int i = 0; i < ui.InfoSystemMessagePanel.Labels.Length; i++)
        {
            UILabel line = ui.InfoSystemMessagePanel.Labels[i] = Label(ui.InfoSystemMessagePanel.gameObject, "Line" + i);
            line.gameObject.AddComponent<TweenAlpha>().duration = 5f;
        }

        ui.ActionPanel = Add<ActionPanel>(hud, "ActionPanel");
        ui.ActionPanel.PageLabel = Label(ui.ActionPanel.gameObject, "Page");
        // The page buttons send OnPageUp and OnPageDown to the action panel's own object, where
        // ActionPanel sits.
        Button(ui.ActionPanel.gameObject, "PageUp", "+", ui.ActionPanel.gameObject, "OnPageUp");
        Button(ui.ActionPanel.gameObject, "PageDown", "-", ui.ActionPanel.gameObject, "OnPageDown");

        // No message target is passed, and the toggle is added to the button's own object, which
        // is where OnMouseClick has to arrive. The stance, walk/run, autotarget, pets and shop
        // buttons follow the same pattern.
        CombatToggle combat = Button(hud, "CombatToggle", "", null, "OnMouseClick").AddComponent<CombatToggle>();
        combat.CombatElement = Label(combat.gameObject, "Combat", "Combat").gameObject;
        combat.PeaceElement = Label(combat.gameObject, "Peace", "Peace").gameObject;
        // Combat starts hidden, so only Peace shows at first.
        combat.CombatElement.SetActive(false);
        ui.AggressiveStanceElement = Stance(hud, "AggressiveStance");
        ui.PassiveStanceElement = Stance(hud, "PassiveStance");
        ui.DefensiveStanceElement = Stance(hud, "DefensiveStance");
        WalkRunToggle walk = Button(hud, "WalkRunToggle", "", null, "OnMouseClick").AddComponent<WalkRunToggle>();
        walk.WalkElement = Label(walk.gameObject, "Walk", "Walk").gameObject;
        walk.RunElement = Label(walk.gameObject, "Run", "Run").gameObject;
        AutoTargetToggle target = Button(hud, "AutoTargetToggle", "", null, "OnMouseClick").AddComponent<AutoTargetToggle>();
        target.OnElement = Label(target.gameObject, "On", "Autotarget on").gameObject;
        target.OffElement = Label(target.gameObject, "Off", "Autotarget off").gameObject;
        PetsWindowToggle pets = Button(hud, "PetsButton", "Pets", null, "OnMouseClick").AddComponent<PetsWindowToggle>();
        pets.OnElement = Child(pets.gameObject, "On");
        pets.OffElement = Child(pets.gameObject, "Off");
        Button(hud, "ShopButton", "Shop", null, "OnMouseClick").AddComponent<MenuBarButton>();
        BuildMinimap(hud);
        ObjectHandleManager handles = Add<ObjectHandleManager>(hud, "ObjectHandles");
        handles.GameObjectHandlePrefab = Handle("GameObjectHandle");
        handles.MobileHandlePrefab = Handle("MobileHandle");

        ui.SettingsPanel = BuildSettings(ui.CommonUIParent);
        // DebugUI is attached but disabled, so its Update and OnGUI callbacks don't run until
        // something enables it.
        ui.gameObject.AddComponent<DebugUI>().enabled = false;

        // The store's page with its bridge to the server; its close button.
        GameObject page = ui.InGameStorePanel.transform.Find("Browser").gameObject;
        // The store's browser and commerceProxy fields are private, so they are set by reflection.
        // If either is renamed, GetField returns null and the SetValue call throws. Without a
        // Browser child, transform.Find returns null and .gameObject throws.
        const BindingFlags Field = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(InGameStore).GetField("browser", Field).SetValue(ui.InGameStorePanel, page.AddComponent<Browser>());
        typeof(InGameStore).GetField("commerceProxy", Field).SetValue(ui.InGameStorePanel, page.AddComponent<CommerceProxy>());
        Button(ui.InGameStorePanel.gameObject, "CloseButton", "Close", ui.InGameStorePanel.gameObject, "OnCloseClicked");
    }

    // A name plate over an object (while the handle key is held): its button's sprite sets the plate's height.
    private static GameObject Handle(string name)
    {
        GameObject prefab = UIPrefab(name);
        prefab.AddComponent<ObjectHandlePanel>();
        GameObject button = Child(prefab, "Button");
        // NGUI sends pointer events only to objects with a collider, so this is what makes the
        // plate clickable.
        button.AddComponent<BoxCollider>();
        Add<UISprite>(button, "Background").height = 24;
        Label(prefab, "Label");
        return prefab;
    }

    /// <summary>
    /// A stance button; its Active label starts hidden, so it shows the plain name at first.
    /// </summary>
    private static StanceElement Stance(GameObject parent, string name)
    {
        StanceElement stance = Button(parent, name, "", null, "OnMouseClick").AddComponent<StanceElement>();
        stance.ActiveElement = Label(stance.gameObject, "Active", name + " (active)").gameObject;
        stance.InactiveElement = Label(stance.gameObject, "Inactive", name).gameObject;
        stance.ActiveElement.SetActive(false);
        return stance;
    }

    /// <summary>
    /// The minimap: player arrow, compass, map and zoom buttons, marker layer with the edge arrow of a marker off the map
    /// (its sprite at the map's rim, 60 units out, turned toward the marker), the rotation lock and the karma button.
    /// </summary>
    private static void BuildMinimap(GameObject parent)
    {
        GameObject go = Child(parent, "Minimap");
        Minimap map = go.AddComponent<Minimap>();
        map.PlayerIndicator = Add<UISprite>(go, "PlayerIndicator").gameObject;
        map.CompassFrame = Add<UISprite>(go, "Compass").transform;
        map.MarkerParent = Child(go, "Markers");
        map.TrackingIconPrefab = UIPrefab("MarkerArrow");
        UISprite arrow = Add<UISprite>(map.TrackingIconPrefab, "Sprite");
        arrow.spriteName = "MarkerArrow";
        arrow.transform.localPosition = new Vector3(0f, 60f, 0f);
        // A flat 20 by 20 collider, 0.1 deep, lets the edge arrow take pointer events in the UI
        // plane.
        arrow.gameObject.AddComponent<BoxCollider>().size = new Vector3(20f, 20f, 0.1f);
        map.MapButton = Button(go, "MapButton", "Map", go, "OnMapButtonClicked").GetComponent<UIImageButton>();
        Button(go, "ZoomIn", "+", go, "OnZoomInButtonClicked");
        Button(go, "ZoomOut", "-", go, "OnZoomOutButtonClicked");
        GameObject lockButton = Button(go, "LockButton", "Lock", null, "OnMouseClick");
        lockButton.AddComponent<MinimapLockButton>().ButtonObj = lockButton.GetComponent<UIImageButton>();

        // The karma button: an option for each karma state, the current one shown; a click cycles them, a hover shows
        // the option's tooltip (each message carries the option's object, named as its state).
        GameObject karma = Child(go, "KarmaButton");
        KarmaToggleButton toggle = karma.AddComponent<KarmaToggleButton>();
        (string State, string Tooltip)[] states = { ("Peaceful", "Peaceful: you can't harm other players"), ("Chaotic", "Chaotic: you may attack other players") };
        toggle.KarmaOptionRefs = new KarmaToggleButton.KarmaOption[states.Length];
        for (int i = 0; i < states.Length; i++)
        {
            GameObject option = Button(karma, states[i].State, states[i].State, karma, "OnClicked");
            Message(option, karma, "OnMouseOver", UIButtonMessage.Trigger.OnMouseOver);
            Message(option, karma, "OnMouseOut", UIButtonMessage.Trigger.OnMouseOut);
            // Only the first option, Peaceful, starts active.
            option.SetActive(i == 0);
            toggle.KarmaOptionRefs[i] = new KarmaToggleButton.KarmaOption { KarmaState = states[i].State, KarmaButton = option, Tooltip = states[i].Tooltip };
        }
    }

    /// <summary>
    /// The settings panel: five tabs (audio, graphics, options, mouse, keyboard) with the widgets its handlers read,
    /// the key-binding rows and the remap prompt, and the panel's own buttons.
    /// </summary>
    private static SettingsPanel BuildSettings(GameObject parent)
    {
        GameObject go = Child(parent, "SettingsPanel");
        // The panel is deactivated before any component is added. Awake and OnEnable of
        // SettingsPanel and of the widgets below then wait until it is first shown, after every
        // field here is set. Added to an active object, they would run Awake with those fields
        // still null.
        go.SetActive(false);
        SettingsPanel s = go.AddComponent<SettingsPanel>();
        go.AddComponent<FMODUISound>();
        GameObject tabs = Child(go, "Tabs");
        // These helpers wire each handler by method name, through EventDelegate or a button
        // message. A misspelt or renamed SettingsPanel method therefore shows up only at run time.
        UIImageButton Tab(string name) => Button(tabs, name, name, go, "OnTabClicked").GetComponent<UIImageButton>();
        UISlider Slider(GameObject page, string name, string handler)
        {
            UISlider slider = Bar<UISlider>(page, name, 200, 20);
            slider.onChange.Add(new EventDelegate(s, handler));
            return slider;
        }
        UIToggle Toggle(GameObject page, string name, string handler, int group = 0)
        {
            GameObject box = Child(page, name);
            box.AddComponent<BoxCollider>();
            Label(box, "Label", name);
            UIToggle toggle = box.AddComponent<UIToggle>();
            // Group 0 leaves the toggle independent. Toggles sharing a nonzero group act as radio
            // buttons, as the FPS lock toggles (group 1) and the control-scheme toggles (group 2)
            // do.
            toggle.group = group;
            toggle.onChange.Add(new EventDelegate(s, handler));
            return toggle;
        }
        UIPopupList Popup(GameObject page, string name, string handler, params string[] items)
        {
            UIPopupList popup = Add<UIPopupList>(page, name);
            popup.gameObject.AddComponent<BoxCollider>();
            popup.items.AddRange(items);
            popup.onChange.Add(new EventDelegate(s, handler));
            return popup;
        }

        s.AudioButton = Tab("Audio");
        s.GraphicsButton = Tab("Graphics");
        s.OptionsButton = Tab("Options");
        s.MouseControlButton = Tab("Mouse");
        s.KeyboardControlButton = Tab("Keyboard");
        GameObject audio = s.AudioParent = Child(go, "AudioPage");
        GameObject graphics = s.GraphicsParent = Child(go, "GraphicsPage");
        GameObject options = s.OptionsParent = Child(go, "OptionsPage");
        GameObject mouse = s.MouseControlParent = Child(go, "MousePage");
        GameObject keyboard = s.KeyboardControlParent = Child(go, "KeyboardPage");

        s.MasterWidget = Slider(audio, "Master", "OnMasterChange");
        s.SoundWidget = Slider(audio, "Sound", "OnSoundChange");
        s.MusicWidget = Slider(audio, "Music", "OnMusicChange");
        s.AmbienceWidget = Slider(audio, "Ambience", "OnAmbienceChange");

        s.QualityWidget = Popup(graphics, "Quality", "OnQualityChange", "Very Low", "Low", "Medium", "High", "Very High", "Ultra");
        s.ResolutionWidget = Popup(graphics, "Resolution", "OnResolutionChange");
        s.FullscreenWidget = Toggle(graphics, "Fullscreen", "OnFullscreenToggle");
        s.AmbientOcclusionWidget = Toggle(graphics, "AmbientOcclusion", "OnSettingsToggle");
        s.WaterReflectionsWidget = Toggle(graphics, "WaterReflections", "OnSettingsToggle");
        s.FPSLock30 = Toggle(graphics, "FPS30", "OnFPSLockChanged", 1);
        s.FPSLock60 = Toggle(graphics, "FPS60", "OnFPSLockChanged", 1);
        s.FPSLockUnlimited = Toggle(graphics, "FPSUnlimited", "OnFPSLockChanged", 1);
        s.ApplyButton = Button(graphics, "ApplyButton", "Apply", go, "OnApplyClicked").GetComponent<UIImageButton>();

        s.ScaleWidget = Slider(options, "Scale", "OnScaleChange");
        s.TargetQuickKeys = Toggle(options, "TargetQuickKeys", "OnShowTargetQuickKeysClicked");
        s.AutozoomEnabled = Toggle(options, "Autozoom", "OnAutozoomEnabledClicked");
        s.AutotargetButton = Toggle(options, "Autotarget", "OnAutotargetPressed");
        s.OverheadChatSizeWidget = Popup(options, "OverheadChatSize", "OnOverheadChatSizeChange", "Small", "Medium", "Large");
        s.ChatWindowSizeWidget = Popup(options, "ChatWindowSize", "OnChatWindowSizeChange", "Small", "Medium", "Large");

        s.WASDButton = Toggle(mouse, "WASD", "OnWASDSchemePressed", 2);
        s.DefaultButton = Toggle(mouse, "Default", "OnDefaultSchemePressed", 2);
        s.WASDControlsRoot = Child(mouse, "WASDControls");
        s.DefaultControlsRoot = Child(mouse, "DefaultControls");
        s.PathfindingButton = Toggle(mouse, "Pathfinding", "OnPathfindingPressed");
        s.AutoattackButton = Toggle(mouse, "Autoattack", "OnAutoattackPressed");
        // The options that explain themselves in the tooltip while the pointer is on them.
        foreach (UIToggle option in new[] { s.PathfindingButton, s.AutoattackButton, s.AutotargetButton })
        {
            Message(option.gameObject, go, "OnTooltipMouseOver", UIButtonMessage.Trigger.OnMouseOver);
            Message(option.gameObject, go, "OnTooltipMouseOut", UIButtonMessage.Trigger.OnMouseOut);
        }

        s.KeyboardControlListRoot = Child(keyboard, "List");
        s.KeyboardControlScrollBar = Bar<UIScrollBar>(keyboard, "ScrollBar", 20, 200);
        s.KeyboardControlScrollBar.value = 0f;
        // Its thumb: a quarter of the track, so a drag along it reaches the list's end.
        s.KeyboardControlScrollBar.barSize = 0.25f;
        Button(keyboard, "ResetButton", "Reset keys", go, "OnResetKeyMappingsClicked");
        GameObject row = UIPrefab("KeyboardControlEntry");
        row.AddComponent<BoxCollider>();
        // With no target set, the message goes to the row's own object, where
        // KeyboardControlEntryWidget receives OnMouseClick.
        row.AddComponent<UIButtonMessage>().functionName = "OnMouseClick";
        KeyboardControlEntryWidget entry = row.AddComponent<KeyboardControlEntryWidget>();
        entry.ControlName = Label(row, "Name");
        entry.ControlMapping = Label(row, "Key");
        entry.DefaultSprite = Child(row, "Default");
        entry.HoverSprite = Child(row, "Hover");
        entry.ActiveSprite = Child(row, "Active");
        // Only the Default sprite shows at first.
        entry.HoverSprite.SetActive(false);
        entry.ActiveSprite.SetActive(false);
        s.KeyboardControlEntryPrefab = row;
        s.RemapDialog = Label(go, "RemapDialog", "Press a key (Esc clears it)").gameObject;
        s.RemapDialog.SetActive(false);

        Button(go, "CloseButton", "Close", go, "OnCloseClicked");
        Button(go, "StuckButton", "Stuck", go, "OnStuckClicked");
        Button(go, "ResetWindowsButton", "Reset window positions", go, "OnResetWindowPositionsClicked");
        Button(go, "LogoutButton", "Logout", go, "OnLogoutClicked");
        Button(go, "ExitButton", "Exit", go, "OnExitClicked");
        // The panel's buttons (tabs included) sound as the pointer comes onto them.
        foreach (UIImageButton button in go.GetComponentsInChildren<UIImageButton>(true))
        {
            // The true argument includes inactive objects. The whole panel is inactive at this
            // point, so without it nothing would be found. Buttons added after this loop get no
            // hover sound.
            Message(button.gameObject, go, "OnButtonHover", UIButtonMessage.Trigger.OnMouseOver);
        }
        return s;
    }
}

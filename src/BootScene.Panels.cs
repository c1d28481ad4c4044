using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class BootScene
{
    /// <summary>
    /// The HUD's action bar slots (Ability1 ... Ability10), the target panel and the cast bar; the carried action and
    /// the unit frame the panel manager opens; the number that rises over a mobile in combat; and the placeholder
    /// art the code loads by path: cursors, icon atlases, item icons and the loading image.
    /// </summary>
    private static void BuildPanels(GameUI ui)
    {
        ui.ActionPanel.HotbarSlots = Enumerable.Range(1, 10).Select(i => ActionSquare(Child(ui.ActionPanel.gameObject, "Ability" + i)).GetComponent<UserActionElement>()).ToArray();

        GameObject target = Child(ui.HUDParent, "TargetPanel");
        target.AddComponent<BoxCollider>();
        ui.TargetPanel = target.AddComponent<TargetPanel>();
        ui.TargetPanel.nameLabel = Label(target, "Name");
        ui.TargetPanel.healthBar = Add<UISlider>(target, "HealthBar");
        ui.TargetPanel.manaBar = Add<UISlider>(target, "ManaBar");
        ui.TargetPanel.staminaBar = Add<UISlider>(target, "StaminaBar");
        target.SetActive(false);

        GameObject cast = Child(ui.HUDParent, "ProgressBarPanel");
        cast.AddComponent<ProgressBarPanel>();
        Bar(Add<UISlider>(cast, "ProgressBar").gameObject, "Frame", "Foreground");
        cast.SetActive(false);

        FloatingPanelManager panels = ui.GetComponent<FloatingPanelManager>();
        CursorActionPanel carried = Panel<CursorActionPanel>("CursorAction");
        carried.UserAction = ActionSquare(Child(carried.gameObject, "Square")).GetComponent<UserActionElement>();
        panels.CursorActionPrefab = carried;

        UnitFramePanel frame = Panel<UnitFramePanel>("UnitFrame");
        frame.gameObject.AddComponent<BoxCollider>();
        frame.BGSprite = Add<UISprite>(frame.gameObject, "Background");
        frame.StatBarFrame = Add<UISprite>(frame.gameObject, "StatBarFrame");
        frame.Slider = Add<UISlider>(frame.gameObject, "HealthBar");
        frame.NameLabel = Label(frame.gameObject, "Name");
        panels.UnitFramePrefab = frame;

        // Fades out over two seconds and then removes itself.
        GameObject combat = ui.OverheadCombatElementPrefab = UIPrefab("OverheadCombatElement");
        combat.AddComponent<UILabel>();
        combat.AddComponent<CombatMessageElement>();
        TweenAlpha fade = combat.AddComponent<TweenAlpha>();
        fade.from = 1f;
        fade.to = 0f;
        fade.duration = 2f;
        fade.eventReceiver = combat;
        fade.callWhenFinished = "CombatStatusComplete";

        foreach (string cursor in new[] { "Attack", "Buy", "MobileInteract", "PickUp", "Pointer_Combat", "Pointer_Combat_Click", "Pointer_Default", "Pointer_Default_Click", "Spell_0", "Spell_1", "Spell_2", "Spell_3", "Spell_4_Full" })
        {
            Blank("Cursors/Cursor_" + cursor, 32);
        }
        foreach (string side in new[] { "Down", "Left", "Right", "Up" })
        {
            Blank("Cursors/Point" + side + "Cursor", 32);
        }
        ui.AtlasLibrary = new[] { Atlas("Icons", "SpellBackground", "Fireball", "Heal", "Shield", "MapMarker", "Camp"), Atlas("Icons2") };
        ui.MapLibrary = new GameUI.MapInfo[0];
        // The icons of the things that are carried and kept in containers: items and backpacks.
        string[] library = ((GameObject)Resources.Load("Prefabs/ClientObjectManager")).GetComponent<ClientObjectManager>().ClientObjectLibrary;
        foreach (string item in new[] { "Prefabs/WorldObjects/Item", "Prefabs/WorldObjects/Backpack" })
        {
            Blank("UI/Items/Object" + System.Array.IndexOf(library, item), 64);
        }
        Blank("UI/Loading/Default", 256);
    }

    // A blank texture registered under the path the code loads it by, named after its last part.
    private static void Blank(string path, int size)
    {
        EngineHost.RegisterResource(path, new Texture2D(size, size) { name = path.Substring(path.LastIndexOf('/') + 1) });
    }

    // An atlas of blank sprites, 48 units square.
    private static UIAtlas Atlas(string name, params string[] sprites)
    {
        GameObject prefab = Prefab("UIAtlas/" + name);
        UIAtlas atlas = prefab.AddComponent<UIAtlas>();
        atlas.spriteList = sprites.Select(sprite => new UISpriteData { name = sprite, width = 48, height = 48 }).ToList();
        return atlas;
    }

    /// <summary>
    /// A region's map: its blank texture and, in the scene, the entry that adds the map to the game UI's library
    /// (512 texture pixels a side, 4 pixels a metre, the region's origin at the centre).
    /// </summary>
    private static void BuildRegionMap(Scene scene)
    {
        Blank("UI/Maps/" + scene.name, 512);
        GameObject entry = new GameObject("MapLibraryInfo");
        MapLibraryInfo info = entry.AddComponent<MapLibraryInfo>();
        info.MapName = scene.name;
        info.MapTextureSize = new Vector2(512f, 512f);
        info.MapScale = 4f;
        SceneManager.MoveGameObjectToScene(entry, scene);
    }
}

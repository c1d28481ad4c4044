using System.Globalization;
using System.Linq;
using System.Reflection;
using HighlightingSystem;
using UnityEngine;
using UnityEngine.PostProcessing;

public static partial class BootScene
{
    /// <summary>
    /// The world objects whose property and state handlers show what the server sets, with blank placeholder parts
    /// under the names the handlers look up: the server's door, keep gate, lever, trap, bookshelf, lumber pile,
    /// pendulum, windmill, automaton, area marker, monolith and golem (client ids 8 to 19, after the staff tools' marker),
    /// the signpost's sign; the region's gate, shrine and tree; the HUD's tracking arrows.
    /// </summary>
    static partial void BuildProps(ClientObjectManager objects)
    {
        DoorObject door = Prop<DoorObject>(objects, "Door");
        door.DoorType = "Wood";
        door.FMODAudioPath = "event:/objects/door";
        door.AnimationObj = Add<Animation>(door.gameObject, "Leaf");
        door.LockMesh = Child(door.gameObject, "Lock");
        door.gameObject.AddComponent<HideMeshOnDoorOpen>().HideMesh = Child(door.gameObject, "Shut");

        GameObject keep = Prop<ClientObject>(objects, "KeepGate").gameObject;
        keep.AddComponent<Animation>();
        keep.AddComponent<KeepDoorObjectProperty>();
        AlternateMeshObjectProperty keepMeshes = keep.AddComponent<AlternateMeshObjectProperty>();
        keepMeshes.propertyName = "DoorState";
        keepMeshes.meshStates = new[] { ("Default", "Shut"), ("Open", "Open"), ("Destroy", "Rubble") }
            .Select(s => new AlternateMeshObjectProperty.MeshState { Name = s.Item1, Meshes = new[] { Child(keep, s.Item2) } }).ToArray();
        keep.AddComponent<DynamicObjectVisualStateHandler>().VisualStates = new[] { "Intact", "Damaged", "Ruined" }
            .Select(s => new DynamicObjectVisualStateHandler.VisualState { Key = s, GameObject = Child(keep, s) }).ToArray();

        GameObject lever = Prop<ClientObject>(objects, "Lever").gameObject;
        lever.AddComponent<ToggleSwitchObject>().SwitchAnimator = Add<Animation>(lever, "Handle");
        ToggleMeshObjectProperty lamp = lever.AddComponent<ToggleMeshObjectProperty>();
        lamp.propertyName = "IsActivated";
        lamp.Meshes = new[] { Child(lever, "Lamp") };

        GameObject trap = Prop<ClientObject>(objects, "Trap").gameObject;
        trap.AddComponent<TriggeredTrapObject>().TrapAnimator = Add<Animation>(trap, "Spikes");
        GameObject flames = Child(trap, "Flames");
        Add<ParticleSystem>(flames, "Fire");
        Add<Light>(flames, "Glow");
        trap.AddComponent<TriggeredEffect>().flameObject = flames;

        GameObject shelf = Prop<ClientObject>(objects, "Bookshelf").gameObject;
        Renderer[] books = Enumerable.Range(1, 3).Select(i => Mesh(shelf, "Book" + i, "Book")).ToArray();
        foreach (Renderer book in books)
        {
            Add<TextMesh>(book.gameObject, "Label");
        }
        LoreBookshelfObjectProperty lore = shelf.AddComponent<LoreBookshelfObjectProperty>();
        Set(lore, "bookRenderers", books);
        Set(lore, "instructions", new string[books.Length]);

        GameObject pile = Prop<ClientObject>(objects, "LumberPile").gameObject;
        pile.AddComponent<LumberPileObjectProperty>().stages = new[] { Child(pile, "Log1"), Child(pile, "Log2"), Child(pile, "Log3") };

        GameObject pendulum = Prop<ClientObject>(objects, "Pendulum").gameObject;
        Add<Animator>(pendulum, "Bob");
        pendulum.AddComponent<PendulumReplayScript>();

        GameObject windmill = Prop<ClientObject>(objects, "Windmill").gameObject;
        Add<Animator>(windmill, "Sails");
        windmill.AddComponent<SetSpinFromObjectProperty>();

        GameObject automaton = Prop<ClientObject>(objects, "Automaton").gameObject;
        Add<Animator>(automaton, "Body");
        Add<Animation>(automaton, "Arms");
        automaton.AddComponent<PlayAnimationFromObjectProperty>();
        automaton.AddComponent<SetAnimationFromObjectProperty>();
        automaton.AddComponent<SaveAnimationState>();

        GameObject marker = Prop<ClientObject>(objects, "AreaMarker").gameObject;
        ShaderStateHandler shapes = marker.AddComponent<ShaderStateHandler>();
        shapes.renderers = new[] { "Circle", "Cone", "Square" }.Select(name => Mesh(marker, name, "Marker")).ToArray();
        shapes.shapes = shapes.renderers.Select(shape => shape.gameObject).ToArray();
        shapes.shapes[1].SetActive(false);
        shapes.shapes[2].SetActive(false);

        GameObject monolith = Prop<Mobile>(objects, "Monolith").gameObject;
        Mesh(Add<Animator>(monolith, "Model").gameObject, "Obelisk", "Stone");
        monolith.AddComponent<MonolithIncorporealHandler>();

        // The golem: its living model, and the rubble whose animator plays both clips; the gathering clip's end event
        // brings the living model back.
        Mobile golem = Prop<Mobile>(objects, "Golem");
        golem.HasCustomAnimations = true;
        GolemCustomAnimations golemModels = golem.gameObject.AddComponent<GolemCustomAnimations>();
        GameObject golemModel = Child(golem.gameObject, "Model");
        golemModels.LivingTrans = Mesh(golemModel, "Living", "Stone").transform;
        Animator rubble = Add<Animator>(golemModel, "Rubble");
        Mesh(rubble.gameObject, "Pieces", "Stone");
        rubble.gameObject.AddComponent<GolemCustomAnimationEvent>();
        AnimationClip gather = new AnimationClip { name = "gatherIntoGolem", length = 2f, events = new[] { new AnimationEvent { functionName = "AnimComplete", time = 2f } } };
        rubble.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { gather, new AnimationClip { name = "fallIntoPieces", length = 2f } } };
        rubble.gameObject.SetActive(false);
        golemModels.DeadTrans = rubble.transform;

        BuildSign((GameObject)Resources.Load(objects.ClientObjectLibrary[2]));
        foreach (string mobile in new[] { objects.ClientObjectLibrary[1], objects.ClientObjectLibrary[4] })
        {
            ((GameObject)Resources.Load(mobile)).AddComponent<PlaceholderView>();
        }
        BuildPermanentProps();
        BuildTrackingPanel(((GameObject)Resources.Load("Prefabs/UI/GameUI")).GetComponent<GameUI>().HUDParent);
        BuildHat(objects);
    }

    // A world prefab under the next client id, picked by the mouse like the others, its look logged by its view.
    private static T Prop<T>(ClientObjectManager objects, string name) where T : ClientObject
    {
        GameObject prefab = ClientPrefab(objects, "Prefabs/WorldObjects/" + name);
        GameObject pick = Child(prefab, "PickerBounds");
        pick.layer = PositionConverter.MouseOverLayer;
        pick.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
        prefab.AddComponent<PlaceholderView>();
        return prefab.AddComponent<T>();
    }

    // A world prefab registered under the next client id of the object manager's library.
    private static GameObject ClientPrefab(ClientObjectManager objects, string path)
    {
        objects.ClientObjectLibrary = objects.ClientObjectLibrary.Append(path).ToArray();
        objects.ClientObjectLibraryCache = new GameObject[objects.ClientObjectLibrary.Length];
        return Prefab(path);
    }

    // A blank mesh part with a material of its own.
    private static Renderer Mesh(GameObject parent, string name, string material)
    {
        MeshRenderer mesh = Add<MeshRenderer>(parent, name);
        mesh.sharedMaterial = new Material(Shader.Find("Standard")) { name = material };
        return mesh;
    }

    // A field the prefab's author would set in the editor, private to its component.
    private static void Set(Component component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    /// <summary>
    /// The signpost's sign: its text, its style's meshes, its wood's variation (meshes and materials), its glow, and
    /// the lantern's sound while lit.
    /// </summary>
    private static void BuildSign(GameObject sign)
    {
        sign.AddComponent<PlaceholderView>();
        Material oak = new Material(Shader.Find("Standard")) { name = "Oak" };
        Material pine = new Material(Shader.Find("Standard")) { name = "Pine" };
        Renderer board = Mesh(sign, "Board", "Oak");
        Renderer post = Mesh(sign, "Post", "Oak");
        Set(sign.AddComponent<TextMeshObjectProperty>(), "textMeshes", new[] { Add<TextMesh>(board.gameObject, "Text") });
        AlternateMeshObjectProperty style = sign.AddComponent<AlternateMeshObjectProperty>();
        style.propertyName = "Style";
        style.meshStates = new[]
        {
            new AlternateMeshObjectProperty.MeshState { Name = "Post", Meshes = new[] { post.gameObject } },
            new AlternateMeshObjectProperty.MeshState { Name = "Hanging", Meshes = new[] { Child(sign, "Chains") } }
        };
        GameObject oakTrim = Child(sign, "OakTrim");
        GameObject pineTrim = Child(sign, "PineTrim");
        sign.AddComponent<MeshVariation>().Variations = new[]
        {
            new MeshVariation.MeshVariationDef { VariationName = "Oak", VisibleMeshes = new[] { oakTrim }, HiddenMeshes = new[] { pineTrim } },
            new MeshVariation.MeshVariationDef { VariationName = "Pine", VisibleMeshes = new[] { pineTrim }, HiddenMeshes = new[] { oakTrim } }
        };
        MaterialVariation boardWood = sign.AddComponent<MaterialVariation>();
        boardWood.renderers = new[] { board };
        boardWood.Variations = new[]
        {
            new MaterialVariation.MaterialVariationDef { variationName = "Oak", variationMaterials = new[] { oak } },
            new MaterialVariation.MaterialVariationDef { variationName = "Pine", variationMaterials = new[] { pine } }
        };
        Set(sign.AddComponent<ObjectMaterialVariation>(), "materialVariations", new[]
        {
            new ObjectMaterialVariation.MaterialVariation { Name = "Oak", Renderers = new[] { post }, Materials = new[] { oak } },
            new ObjectMaterialVariation.MaterialVariation { Name = "Pine", Renderers = new[] { post }, Materials = new[] { pine } }
        });
        sign.AddComponent<EmissionColorStateHandler>().renderers = new[] { board };
        ToggleSoundObjectProperty lantern = sign.AddComponent<ToggleSoundObjectProperty>();
        lantern.propertyName = "IsLit";
        lantern.soundName = "event:/objects/lantern";
    }

    /// <summary>
    /// The map's permanent objects, which the region scenes hold: a gate (its bars, chains, planks, state meshes and
    /// tint), a shrine (its groove's animation, fill level and pentagram) and a tree (full, stump, high detail).
    /// </summary>
    private static void BuildPermanentProps()
    {
        GameObject gate = Permanent("Gate");
        gate.AddComponent<HideMeshStateHandler>().HideMesh = Child(gate, "Bars");
        gate.AddComponent<HideMultipleMeshStateHandler>().HideMesh = new[] { Child(gate, "ChainLeft"), Child(gate, "ChainRight") };
        gate.AddComponent<DeadGateStateHandler>().StateMeshes = new[] { Child(gate, "Plank1"), Child(gate, "Plank2"), Child(gate, "Plank3") };
        gate.AddComponent<AlternateMeshStateHandler>().StateMeshes = new[] { Child(gate, "Closed"), Child(gate, "Open"), Child(gate, "Broken") };
        foreach (string hidden in new[] { "Plank1", "Plank2", "Plank3", "Open", "Broken" })
        {
            gate.transform.Find(hidden).gameObject.SetActive(false);
        }
        HueStateHandler hue = gate.AddComponent<HueStateHandler>();
        hue.Hues = new[] { 0, 12, 40, 60 };
        hue.HueObject = Mesh(gate, "Arch", "Iron").gameObject;

        GameObject shrine = Permanent("Shrine");
        shrine.AddComponent<Animator>();
        shrine.AddComponent<MonolithGrooveStateHandler>();
        Set(shrine.AddComponent<AnimatorIntHandler>(), "animationIntStates", new[] { 0, 50, 100 });
        PentagramAnimationVisualStateHandler pentagram = shrine.AddComponent<PentagramAnimationVisualStateHandler>();
        pentagram.PentagramEffectPrefab = EngineHost.CreatePrefab("Pentagram");
        pentagram.PentagramEffectPrefab.AddComponent<ParticleSystem>();
        pentagram.GroundEffectAnimation1 = Add<Animator>(shrine, "GroundEffect1");
        pentagram.GroundEffectAnimation2 = Add<Animator>(shrine, "GroundEffect2");

        GameObject tree = Permanent("Tree");
        TreeStateHandler looks = tree.AddComponent<TreeStateHandler>();
        looks.FullMesh = Add<Animator>(tree, "Full").gameObject;
        looks.StumpMesh = Child(tree, "Stump");
        looks.HQFullMesh = Child(tree, "FullHQ");
        looks.StumpMesh.SetActive(false);
        looks.HQFullMesh.SetActive(false);
        Child(tree, "TransparencyCollider");
    }

    private static GameObject Permanent(string name)
    {
        GameObject prefab = Prefab("Prefabs/WorldObjects/" + name);
        prefab.AddComponent<ClientObject>().PermanentObject = true;
        prefab.AddComponent<PlaceholderView>();
        return prefab;
    }

    /// <summary>
    /// The HUD's tracking panel, which points an arrow (its prefab, a sprite) at each other player off the screen.
    /// </summary>
    private static void BuildTrackingPanel(GameObject hud)
    {
        TrackingPanel panel = Add<TrackingPanel>(hud, "TrackingPanel");
        panel.gameObject.AddComponent<PlaceholderView>();
        panel.TrackingArrow = UIPrefab("TrackingArrow");
        TrackingArrow arrow = panel.TrackingArrow.AddComponent<TrackingArrow>();
        arrow.FriendlyColor = Color.green;
        arrow.EnemyColor = Color.red;
        Add<UISprite>(panel.TrackingArrow, "Arrow");
    }
}

/// <summary>
/// The boot scene's eye on an object: the host draws nothing and its `screen` shows labels only, so what a renderer
/// would show of the object (EngineHost.Describe, then the packages' glow and colour grading) is logged each time it
/// changes.
/// </summary>
public class PlaceholderView : MonoBehaviour
{
    private string shown;

    private void LateUpdate()
    {
        string now = EngineHost.Describe(gameObject);
        Highlighter glow = GetComponent<Highlighter>();
        if (glow != null)
        {
            now += ", glow #" + ColorUtility.ToHtmlStringRGBA(glow.HighlightColor) + (glow.FlashingActive ? " flashing" : "");
        }
        string saturation = GetComponent<PostProcessingBehaviour>()?.profile.colorGrading.settings.basic.saturation.ToString("0.#", CultureInfo.InvariantCulture);
        if (saturation != null && saturation != "1")
        {
            now += ", saturation " + saturation;
        }
        if (now != shown)
        {
            shown = now;
            Debug.Log("[View] " + name + ": " + now);
        }
    }
}

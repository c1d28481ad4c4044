using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

public static partial class BootScene
{
    /// <summary>
    /// What the region and object-event jobs need: the effects the server names, each with the script that reads its
    /// arguments, and the wisp's slots; the main camera's post-processing; the villager's animated model, the frozen
    /// frame of a transfer; in each world scene the map's permanent objects listed in the region's map file.
    /// </summary>
    static partial void BuildWorld(ClientObjectManager objects)
    {
        GameObject ring = Effect("Ring");
        ShaderStateHandler shader = ring.AddComponent<ShaderStateHandler>();
        shader.renderers = new[] { "Circle", "Square" }.Select(shape => Mesh(ring, shape, "Ring")).ToArray();
        shader.shapes = shader.renderers.Select(shape => shape.gameObject).ToArray();
        shader.shapes[1].SetActive(false);
        GameObject burst = Effect("Burst");
        Add<ParticleSystem>(burst, "Particles");
        GameObject heal = Effect<PotionHealEffectArgs>("PotionHeal").gameObject;
        heal.AddComponent<ParticleSystem>();
        WispBeamEffect beam = Effect<WispBeamEffect>("WispBeam");
        LineRenderer line = Add<LineRenderer>(beam.gameObject, "Beam");
        line.positionCount = 2;
        Set(beam, "beamRenderer", line);
        Set(beam, "beamEnd", Child(beam.gameObject, "End").transform);
        Set(beam, "lightningEffect", Add<ParticleSystem>(beam.gameObject, "Lightning"));
        objects.EffectsLibrary = new[] { Effect("Sparkles"), Effect("Fireball"), Effect<EffectSettings>("Bolt").gameObject,
            Effect<CameraShakeEffect>("CameraShake").gameObject, Effect<ObjectGlowEffect>("ObjectGlow").gameObject, heal,
            beam.gameObject, ring, burst, Effect<DrunkEffect>("Drunk").gameObject, Effect<ClubDrugEffect>("ClubDrug").gameObject,
            Effect<SacredCactusEffect>("SacredCactus").gameObject, Effect<GrayScreenEffect>("GrayScreen").gameObject,
            Effect<ScreenOverlayEffect>("ScreenOverlay").gameObject };
        WispEffect wisp = Prefab("Prefabs/Effects/WispBaseEffect").AddComponent<WispEffect>();
        Set(wisp, "wispEffectRoots", Enumerable.Range(1, 3).Select(slot => Child(wisp.gameObject, "Slot" + slot).transform).ToArray());
        for (int slot = 0; slot < 3; slot++)
        {
            wisp.transform.GetChild(slot).localPosition = new Vector3(slot - 1f, 2f, 0f);
        }
        GameObject eye = ((GameObject)Resources.Load("Prefabs/CameraPrefab")).transform.Find("CameraPosition/Main Camera").gameObject;
        eye.AddComponent<PostProcessingBehaviour>();
        eye.AddComponent<PlaceholderView>();
        Add<Animator>((GameObject)Resources.Load("Prefabs/WorldObjects/Villager"), "Model");
        GameUI ui = ((GameObject)Resources.Load("Prefabs/UI/GameUI")).GetComponent<GameUI>();
        ui.FrozenScreenTexturePrefab = UIPrefab("FrozenScreenTexture");
        ui.FrozenScreenTexturePrefab.AddComponent<UITexture>();
    }

    // Plain: gone after its lifetime unless stopped first; its look logged by its view.
    private static GameObject Effect(string name)
    {
        GameObject effect = EngineHost.CreatePrefab(name);
        effect.AddComponent<AutoDestroyParticle>().Lifetime = 5f;
        effect.AddComponent<PlaceholderView>();
        return effect;
    }

    // A plain effect carrying its script.
    private static T Effect<T>(string name) where T : Component
    {
        return Effect(name).AddComponent<T>();
    }

    // A region's scene (loaded additively): the map's permanent objects (BootScene.Props.cs) and their entries in the
    // map file (name and id; the gate's state 1 hides its bars), its static collision data, a wall; the ground.
    private static void BuildRegion(Scene scene)
    {
        (string Name, int Id, Vector3 Position)[] placed = { ("Gate", 1, new Vector3(0f, 0f, -6f)), ("Shrine", 3, new Vector3(0f, 0f, -12f)), ("Tree", 4, new Vector3(14f, 0f, 14f)) };
        string entries = string.Concat(placed.Select(p => "<StaticObject ObjectCreationParams=\"" + p.Name + "\uFF80" + p.Id + "\" />"));
        EngineHost.RegisterResource("MapData/" + scene.name + "PermanentObjects", new TextAsset("<WorldTemplateObjects>" + entries + "</WorldTemplateObjects>"));
        foreach ((string name, int id, Vector3 position) in placed)
        {
            GameObject permanent = Object.Instantiate((GameObject)Resources.Load("Prefabs/WorldObjects/" + name), position, Quaternion.identity);
            permanent.name = name;
            permanent.GetComponent<ClientObject>().PermanentId = id;
            SceneManager.MoveGameObjectToScene(permanent, scene);
        }
        using (MemoryStream data = new MemoryStream())
        using (BinaryWriter wall = new BinaryWriter(data))
        {
            // One entry: height, then the corners of its footprint, x and z each.
            wall.Write(1);
            wall.Write(2f);
            foreach (float value in new[] { 10f, 20f, 14f, 20f, 14f, 19f, 10f, 19f })
            {
                wall.Write(value);
            }
            EngineHost.RegisterResource("MapData/" + scene.name + "StaticCollisionData", new TextAsset(data.ToArray()));
        }
        // The region's ground: a flat surface at height 0 that clicks walk to.
        GameObject ground = new GameObject("Ground");
        ground.layer = PositionConverter.GroundLayer;
        BoxCollider surface = ground.AddComponent<BoxCollider>();
        surface.center = new Vector3(0f, -0.5f, 0f);
        surface.size = new Vector3(200f, 1f, 200f);
        SceneManager.MoveGameObjectToScene(ground, scene);
        // A ruined wall behind the start, on the layer the camera rig's fading casts at: it fades while it stands between
        // the camera and the player (the camera turned a little to the right).
        GameObject ruin = new GameObject("Ruin");
        ruin.transform.position = new Vector3(1.2f, 0f, -1.6f);
        ruin.AddComponent<PlaceholderView>();
        BoxCollider body = Add<BoxCollider>(ruin, "Collider");
        body.gameObject.layer = PositionConverter.CKEFELFMFIL;
        body.center = new Vector3(0f, 1f, 0f);
        body.size = new Vector3(1.6f, 2f, 0.4f);
        Mesh(ruin, "Wall", "Stone");
        SceneManager.MoveGameObjectToScene(ruin, scene);
        BuildRegionMap(scene);
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class BootScene
{
    /// <summary>
    /// What the region and object-event jobs need: the effects the server names, the villager's animated model, the
    /// frozen frame of a transfer, and in each world scene a permanent gate listed in the region's map file.
    /// </summary>
    static partial void BuildWorld(ClientObjectManager objects)
    {
        objects.EffectsLibrary = new[] { Effect("Sparkles"), Effect("Fireball") };
        Add<Animator>((GameObject)Resources.Load("Prefabs/WorldObjects/Villager"), "Model");
        GameUI ui = ((GameObject)Resources.Load("Prefabs/UI/GameUI")).GetComponent<GameUI>();
        ui.FrozenScreenTexturePrefab = UIPrefab("FrozenScreenTexture");
        ui.FrozenScreenTexturePrefab.AddComponent<UITexture>();
    }

    // Plain: gone after its lifetime unless stopped first.
    private static GameObject Effect(string name)
    {
        GameObject effect = EngineHost.CreatePrefab(name);
        effect.AddComponent<AutoDestroyParticle>().Lifetime = 5f;
        return effect;
    }

    // A region's scene (loaded additively): gate 1, whose bars its state 1 hides, and its entry in the map file; the ground.
    private static void BuildRegion(Scene scene)
    {
        EngineHost.RegisterResource("MapData/" + scene.name + "PermanentObjects", new TextAsset("<WorldTemplateObjects><StaticObject ObjectCreationParams=\"Gate\uFF801\" /></WorldTemplateObjects>"));
        GameObject gate = new GameObject("Gate");
        gate.transform.position = new Vector3(0f, 0f, -6f);
        ClientObject permanent = gate.AddComponent<ClientObject>();
        permanent.PermanentObject = true;
        permanent.PermanentId = 1;
        gate.AddComponent<HideMeshStateHandler>().HideMesh = Child(gate, "Bars");
        SceneManager.MoveGameObjectToScene(gate, scene);
        // The region's ground: a flat surface at height 0 that clicks walk to.
        GameObject ground = new GameObject("Ground");
        ground.layer = PositionConverter.GroundLayer;
        BoxCollider surface = ground.AddComponent<BoxCollider>();
        surface.center = new Vector3(0f, -0.5f, 0f);
        surface.size = new Vector3(200f, 1f, 200f);
        SceneManager.MoveGameObjectToScene(ground, scene);
    }
}

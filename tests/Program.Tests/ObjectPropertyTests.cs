using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Object-property reactions, visual-state handlers and timed effects (§14), driven as the client drives them.
/// </summary>
public class ObjectPropertyTests
{
    public ObjectPropertyTests()
    {
        EngineHost.Reset();
    }

    static GameObject[] Children(GameObject parent, params string[] names)
    {
        return names.Select(name =>
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }).ToArray();
    }

    static string Active(GameObject[] objects) => string.Join(",", objects.Where(o => o.activeSelf).Select(o => o.name));

    [Fact]
    public void AVisualStatePropertyShowsItsChildAndAnUnknownOneTheDefault()
    {
        var door = new GameObject("Door");
        var dynamicObject = door.AddComponent<DynamicObject>();
        dynamicObject.SetObjectProperty("VisualState", "Open");
        GameObject[] states = Children(door, "Closed", "Open", "Broken");
        door.AddComponent<DynamicObjectVisualStateHandler>().VisualStates = states
            .Select(s => new DynamicObjectVisualStateHandler.VisualState { Key = s.name, GameObject = s }).ToArray();
        EngineHost.Step(0.1f);
        Assert.Equal("Open", Active(states));
        dynamicObject.OnObjectPropertyChanged("VisualState", "Broken");
        Assert.Equal("Broken", Active(states));
        dynamicObject.OnObjectPropertyChanged("VisualState", "Rubble");
        Assert.Equal("Closed", Active(states));
    }

    [Fact]
    public void PropertyHandlersSwitchTheirMeshesFromTheStartValueAndOnChanges()
    {
        var lamp = new GameObject("Lamp");
        var dynamicObject = lamp.AddComponent<DynamicObject>();
        dynamicObject.SetObjectProperty("Style", "Iron");
        dynamicObject.SetObjectProperty("IsLit", true);
        GameObject[] meshes = Children(lamp, "Wood", "Iron", "Flame");
        var alternate = lamp.AddComponent<AlternateMeshObjectProperty>();
        alternate.propertyName = "Style";
        alternate.meshStates = new[] { new AlternateMeshObjectProperty.MeshState { Name = "Wood", Meshes = new[] { meshes[0] } },
            new AlternateMeshObjectProperty.MeshState { Name = "Iron", Meshes = new[] { meshes[1] } } };
        var toggle = lamp.AddComponent<ToggleMeshObjectProperty>();
        toggle.propertyName = "IsLit";
        toggle.Meshes = new[] { meshes[2] };
        meshes[2].SetActive(false);
        EngineHost.Step(0.1f);
        Assert.Equal("Iron,Flame", Active(meshes));
        dynamicObject.OnObjectPropertyChanged("Style", "Wood");
        dynamicObject.OnObjectPropertyChanged("IsLit", false);
        Assert.Equal("Wood", Active(meshes));
        dynamicObject.OnObjectPropertyChanged("Style", "Gold");
        Assert.Equal("", Active(meshes));
    }

    [Fact]
    public void APermanentObjectsStateReachesEachVisualStateTarget()
    {
        var manager = new GameObject("ClientObjectManager").AddComponent<ClientObjectManager>();
        var gate = new GameObject("Gate");
        gate.SetActive(false);
        manager.PermanentObjectLookup[7] = gate.AddComponent<ClientObject>();
        GameObject[] meshes = Children(gate, "Closed", "Open", "Broken");
        gate.AddComponent<AlternateMeshStateHandler>().StateMeshes = meshes;
        var hue = gate.AddComponent<HueStateHandler>();
        hue.Hues = new[] { 0, 12, 40 };
        hue.HueObject = meshes[0];
        meshes[0].AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        gate.SetActive(true);
        manager.SetPermanentObjectState(7, 2);
        Assert.Equal("Broken", Active(meshes));
        Assert.Equal(40, meshes[0].GetComponent<Renderer>().material.GetInt("_Hue"));
        manager.SetPermanentObjectState(7, 0);
        Assert.Equal("Closed", Active(meshes));
        Assert.Equal(0, meshes[0].GetComponent<Renderer>().material.GetInt("_Hue"));
    }

    [Fact]
    public void AnEffectStopsEmittingEarlyThenGoesAtTheEndOfItsLifetime()
    {
        var effect = new GameObject("Effect");
        var sparks = Children(effect, "Sparks")[0].AddComponent<ParticleSystem>();
        sparks.startLifetime = 1f;
        effect.AddComponent<AutoDestroyParticle>().Lifetime = 4f;
        var burst = new GameObject("Burst").AddComponent<ParticleSystem>();
        var main = burst.main;
        main.loop = false;
        main.duration = 1f;
        burst.gameObject.AddComponent<AutoDestroyParticle>();
        for (int i = 0; i < 19; i++) EngineHost.Step(0.1f);
        Assert.True(sparks.enableEmission);
        Assert.True(burst == null);
        for (int i = 0; i < 4; i++) EngineHost.Step(0.1f);
        Assert.False(sparks.enableEmission);
        for (int i = 0; i < 16; i++) EngineHost.Step(0.1f);
        Assert.True(effect != null);
        for (int i = 0; i < 5; i++) EngineHost.Step(0.1f);
        Assert.True(effect == null);
    }
}

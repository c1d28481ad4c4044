using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Mended slips (TWINS §3) the jobs rest on: property handlers, camera turning and key mappings.
/// </summary>
public class SlipTests : IDisposable
{
    readonly CapturedLog log = new CapturedLog();

    public SlipTests()
    {
        EngineHost.Reset();
    }

    public void Dispose() => log.Dispose();

    [Fact]
    public void PropertyHandlersIgnoreOtherPropertiesOfAnyTypeAndPlayTheNamedClip()
    {
        var pile = new GameObject("Pile");
        var dynamicObject = pile.AddComponent<DynamicObject>();
        dynamicObject.SetObjectProperty("Style", "Iron");
        dynamicObject.SetObjectProperty("VisualState", "Stage1");
        var mesh = new GameObject("Wood");
        mesh.transform.SetParent(pile.transform, false);
        var alternate = pile.AddComponent<AlternateMeshObjectProperty>();
        alternate.propertyName = "Style";
        alternate.meshStates = new[] { new AlternateMeshObjectProperty.MeshState { Name = "Wood", Meshes = new[] { mesh } } };
        pile.AddComponent<LumberPileObjectProperty>().stages = new GameObject[0];
        pile.AddComponent<KeepDoorObjectProperty>();
        pile.AddComponent<LoreBookshelfObjectProperty>();
        pile.AddComponent<ToggleSoundObjectProperty>().propertyName = "IsBurning";
        pile.AddComponent<SetAnimationFromObjectProperty>();
        var animation = pile.AddComponent<Animation>();
        EngineHost.Step(0.1f);
        dynamicObject.OnObjectPropertyChanged("IsOpen", true);
        dynamicObject.OnObjectPropertyChanged("Style", "Wood");
        dynamicObject.OnObjectPropertyChanged("AnimationParameter", "Wave");
        Assert.DoesNotContain("[Error]", log.Text);
        Assert.True(mesh.activeSelf);
        Assert.Contains("Wave", animation.Cast<AnimationState>().Select(s => s.name));
    }

    [Fact]
    public void ATurnInputIsClampedToTheRotationsLargestStep()
    {
        var rotation = new GameObject("CameraRotation").AddComponent<CameraRotation>();
        EngineHost.Step(0.1f);
        rotation.AddInput(40f);
        EngineHost.Step(0.1f);
        // The 5 degree step is eased in at deltaTime * RotSpeed of the gap.
        Assert.Equal(2.5f, rotation.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void FreezeTimeHasOneMappingAndTheHighlightTargetingCanBeBound()
    {
        using var session = new ClientSession(new GameServer.ServerOptions { CharacterClass = "God" });
        session.EnterWorld();
        DynamicObject villager = null;
        Assert.True(session.Until(() => (villager = ClientObjectManager.Instance.GetDynamicObjectById(2003)) != null));
        PlayerPrefs.SetString("MappingTargetHighlightAction", "H");
        PlayerPrefs.SetString("MappingToggleFreezeTime", "F9");
        InputController.Instance.LoadCustomKeymappings();
        session.Do("move /" + villager.name, "hold H", "wait 0.2", "release H", "wait 0.1");
        Assert.Same(villager, InputController.Instance.CurrentTarget);
        session.Do("key F9", "wait 0.1");
        Assert.Equal(0f, Time.timeScale);
        session.Do("key F9", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
    }
}

using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Mended slips (TWINS §3) the jobs rest on: camera turning and key mappings (the property handlers run from the start,
/// ObjectUpdateTests).
/// </summary>
public class SlipTests
{
    public SlipTests()
    {
        EngineHost.Reset();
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

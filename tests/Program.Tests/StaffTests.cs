using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The staff tools (§13, the staff rows of §4 and §5) from the start, with the class the stand-in server gives. No test
/// may leave an error in the log.
/// </summary>
public class StaffTests : ErrorFreeTests
{
    const string Hud = ClientSession.Hud;

    static ApplicationController App => GameObjectSingleton<ApplicationController>.Instance;

    static ClientSession God(bool editMode = false)
    {
        var session = new ClientSession(new GameServer.ServerOptions { CharacterClass = "God", EditMode = editMode });
        session.EnterWorld();
        // Object 2004 is awaited because the toggle test reads its Visual child.
        Assert.True(session.Until(() => ClientObjectManager.Instance.GetDynamicObjectById(2004) != null));
        session.Do("wait 0.1");
        return session;
    }

    [Fact]
    public void GodModePansTheServersRangeAndTheFlyCameraGivesInputBack()
    {
        using var session = God();
        Camera game = App.GameCamera;
        session.Do("key Backslash", "wait 0.1");
        Assert.True(GodModeCommand.IsFreeCameraActive);
        // While the free camera is on, the game camera is inactive; leaving must make it
        // Camera.main again.
        Assert.False(game.gameObject.activeInHierarchy);
        // At the right edge the camera pans east until the far signpost is in range.
        session.Do("move 1919 540");
        Assert.True(session.Until(() => ClientObjectManager.Instance.GetDynamicObjectById(2201) != null));
        // The pan widens the range only as far as 2201; 2202 stays out.
        Assert.Null(ClientObjectManager.Instance.GetDynamicObjectById(2202));
        session.Do("move 960 540", "key Backslash", "wait 0.1");
        Assert.True(game.gameObject.activeInHierarchy && Camera.main == game);

        session.Do("key RightBracket", "wait 0.1");
        Assert.True(FlyCameraToggle.IsFlying && FlyCamera.Instance.gameObject.activeSelf && Camera.main == FlyCamera.Instance.GetComponent<Camera>());
        // While flying the character window's key is not taken.
        session.Do("key C", "wait 0.3");
        Assert.DoesNotContain("Character1001", session.Screen());
        session.Do("key RightBracket", "wait 0.1");
        Assert.False(FlyCameraToggle.IsFlying || FlyCamera.Instance.gameObject.activeSelf);
        Assert.True(Camera.main == game);
        session.Do("key C");
        Assert.True(session.Shows("Character1001: Bob"));
        // Panning sends range overrides to the server repeatedly, not just once.
        Assert.True(session.Server.Received.Count(r => r == "Gameplay.UpdateRangeOverride") > 2);
    }

    [Fact]
    public void TheStaffTogglesFreezeHideShowAndRefocusAndTheStaffLabelAndGodWindowShow()
    {
        using var session = God();
        LocalPlayer player = App.Player;
        DynamicObject villager = ClientObjectManager.Instance.GetDynamicObjectById(2003);
        GameObject marker = ClientObjectManager.Instance.GetDynamicObjectById(2004).transform.Find("Visual").gameObject;
        Assert.False(marker.activeSelf);
        session.Do("key KeypadPlus", "wait 0.1");
        Assert.Equal(0f, Time.timeScale);
        // Each staff key is a toggle. These presses undo the freeze, hide the player model and
        // show the marker; the next presses reverse the last two.
        session.Do("key KeypadPlus", "key Equals", "key LeftBracket", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(player.transform.Find("Model").gameObject.activeSelf);
        Assert.True(marker.activeSelf);
        session.Do("key Equals", "key LeftBracket", "key Semicolon", "wait 0.1");
        Assert.True(player.transform.Find("Model").gameObject.activeSelf);
        Assert.False(marker.activeSelf);
        // Refocusing moves both the camera focus and the input controller to the villager; Quote
        // gives focus back to the player.
        Assert.Same(villager, MobileInstance.CameraFocus);
        Assert.Equal(villager.transform.position, InputController.Instance.transform.position);
        session.Do("key Quote", "wait 0.1");
        Assert.Same(player, MobileInstance.CameraFocus);

        // The skybox has no key of its own: bound in the settings' key list.
        PlayerPrefs.SetString("MappingToggleSkybox", "F8");
        // The custom key mappings are read again so the new binding takes effect at once.
        InputController.Instance.LoadCustomKeymappings();
        session.Do("key F8", "wait 0.1");
        Assert.False(DayNightCycle.Instance.SkyDome.activeSelf);

        // Staff see a destructible's id beside its name.
        session.Do("move /Object2006-Keep Gate");
        Assert.True(session.Shows("TooltipDefault/Text: Keep Gate (2006)"));
        session.Do("click " + Hud + "MenuBar/GodButton");
        Assert.True(session.Shows("GodCommandWindow: Bob"));
    }

    [Fact]
    public void EditModeStartsInGodModeWithTheEditHud()
    {
        using var session = God(editMode: true);
        // Edit mode opens with the free camera on, the edit HUD in place of the normal one and the
        // player model hidden.
        Assert.True(session.Until(() => GodModeCommand.IsFreeCameraActive && App.GameUI.EditModeHUDParent.activeSelf && !App.GameUI.HUDParent.activeSelf));
        Assert.False(App.Player.transform.Find("Model").gameObject.activeSelf);
        session.Do("key Backslash", "key Equals", "wait 0.1");
        Assert.False(GodModeCommand.IsFreeCameraActive);
    }

    [Fact]
    public void AMortalHasNoStaffKeysNoGodButtonAndTheServerRefusesItsEdits()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        // A mortal's staff keys are all ignored: no free camera, no flying, no freeze.
        session.Do("key Backslash", "key RightBracket", "key KeypadPlus", "wait 0.1");
        Assert.False(GodModeCommand.IsFreeCameraActive || FlyCameraToggle.IsFlying);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find(Hud + "MenuBar/GodButton"));
        session.Do("move /Object2006-Keep Gate");
        // The newline pins the tooltip's end, so no id follows the name.
        Assert.True(session.Shows("TooltipDefault/Text: Keep Gate\n"));
        session.Do("type " + Hud + "ChatWindow/Input /edit 2001 mover", "key Return");
        Assert.True(session.Shows("Only staff may use edit."));
        // The server's refusal leaves the transform editor closed.
        Assert.False(App.GameUI.ClientObjectTransformEditorParent.TransformPanel.activeSelf);
    }
}

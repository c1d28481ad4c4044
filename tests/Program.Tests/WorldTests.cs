using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    const string Hud = ClientSession.Hud;

    [Fact]
    public void EnteringTheWorldSpawnsThePlayerAndTheServersObjects()
    {
        using var session = new ClientSession();
        LocalPlayer player = session.EnterWorld();
        Assert.NotNull(player);
        // Exactly 17 top-level server objects besides the player are expected. Contained objects,
        // whose ContainerId is not 0, are not counted.
        Assert.True(session.Until(() => ClientObjectManager.Instance.AllDynamicObjects.Count(o => o != player && o.ContainerId == 0) == 17));
        Assert.NotNull(ClientObjectManager.Instance.GetDynamicObjectById(GameServer.Server.ChestId));
        Assert.NotNull(GameObject.Find(Hud + "ChatWindow"));
        Assert.Null(GameObject.Find("/UI Root/LoginUI"));
    }

    [Fact]
    public void ChatIsSentAndTheServersEchoShowsInTheChatWindow()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        session.Do("type " + Hud + "ChatWindow/Input hello there", "key Return");
        Assert.True(session.Shows(Hud + "ChatWindow/Lines/0/Label: Bob: hello there"));
    }

    [Fact]
    public void LoggingOutReturnsToTheLoginScreenAndExitQuits()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        session.Do("click " + Hud + "SettingsButton", "click " + Hud + "SettingsButton/ContextMenu/Logout");
        Assert.True(session.Until(() => GameObject.Find(ClientSession.Login + "Login/LoginButton") != null));
        // Logging out unloads the whole /MapData tree, not just the HUD.
        Assert.Null(GameObject.Find("/MapData"));
        session.EnterWorld();
        session.Do("click " + Hud + "SettingsButton", "click " + Hud + "SettingsButton/ContextMenu/Exit");
        // Exit only sets QuitRequested, so the test process keeps running.
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void ADroppedGameplayLinkExitsToTheLoginScreen()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        // Stopping the server drops the gameplay link mid-session.
        session.Server.Stop();
        Assert.True(session.Until(() => GameObject.Find(ClientSession.Login + "Login/LoginButton") != null));
        // Unity's == is used so that a destroyed player counts as null.
        Assert.True(GameObjectSingleton<ApplicationController>.Instance.Player == null);
    }
}

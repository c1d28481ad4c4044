using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using FMOD.Studio;
using UnityEngine;
using Xunit;

/// <summary>
/// Region transfers, the Login region and the server's object events from the start, driven by the stand-in server's
/// world commands.
/// </summary>
public class WorldEventTests : ErrorFreeTests
{
    /// <summary>
    /// This texture exists only while the screen is frozen.
    /// </summary>
    const string Frozen = "/MapData/GameUI/Camera/FrozenScreenTexture";

    static ApplicationController App => GameObjectSingleton<ApplicationController>.Instance;

    internal static DynamicObject Object(ulong id) => ClientObjectManager.Instance.GetDynamicObjectById(id);

    internal static void Chat(ClientSession session, string text) => session.Do("type " + ClientSession.Hud + "ChatWindow/Input " + text, "key Return");

    internal static LocalPlayer Enter(ClientSession session)
    {
        LocalPlayer player = session.EnterWorld();
        // Ids 2001, 2002 and 2003 must be present before any test uses them through Object.
        Assert.True(session.Until(() => Object(2001) != null && Object(2002) != null && Object(2003) != null));
        return player;
    }

    /// <summary>
    /// This reads a private instance field by reflection. A renamed field fails only when the tests
    /// run: GetField returns null, and GetValue then throws.
    /// </summary>
    internal static T Field<T>(object owner, Type type, string name) => (T)type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

    // The event's path while it plays, else null.
    internal static string Playing(EventInstance sound)
    {
        sound.getPlaybackState(out PLAYBACK_STATE state);
        sound.getDescription(out EventDescription description);
        description.getPath(out string path);
        // Any state other than PLAYING, including starting or stopping, gives null. Callers
        // therefore wait with Until.
        return state == PLAYBACK_STATE.PLAYING ? path : null;
    }

    [Fact]
    public void ATransferToAnotherRegionLoadsItBehindTheLoadingScreenAndTheServerPutsThePlayerThere()
    {
        using var session = new ClientSession();
        LocalPlayer before = Enter(session);
        Chat(session, "/transfer");
        Assert.True(session.Until(() => GameObject.Find("/UI Root/LoadingUI") != null));
        // The transfer info is set while the transfer runs and is cleared once it ends.
        Assert.Equal("Highlands", App.RegionTransferInfo.TargetRegion);
        // The longer timeout of 10 seconds covers loading a whole region.
        Assert.True(session.Until(() => App.CurrentRegion == "Highlands" && App.Player != null, 10f));
        // Unity's == treats a destroyed object as null, so this passes once the old player object
        // is destroyed. Assert.Null would not see that.
        Assert.True(before == null);
        Assert.Null(App.RegionTransferInfo);
        Assert.Equal(new Vector3(5f, 0f, 5f), App.Player.transform.position);
        Assert.True(session.Until(() => Object(2003) != null));
    }

    [Fact]
    public void ATransferWithinTheRegionKeepsThePlayerAndTheSceneAndReplacesTheOtherObjects()
    {
        using var session = new ClientSession();
        LocalPlayer player = Enter(session);
        GameUI ui = App.GameUI;
        Chat(session, "/transfer Valley");
        Assert.True(session.Until(() => Object(2003) == null));
        // While the other objects are gone, objects held by the player stay.
        Assert.Contains(ClientObjectManager.Instance.AllDynamicObjects, o => o.ContainerId == player.ObjectId);
        Assert.True(session.Until(() => Object(2003) != null));
        Assert.Same(player, App.Player);
        Assert.Same(ui, App.GameUI);
        Assert.Equal("Valley", App.CurrentRegion);
        Assert.Equal(new Vector3(5f, 0f, 5f), player.transform.position);
    }

    [Fact]
    public void ARefusedTransferFreezesTheScreenBrieflyAndClearsTheTransferFlag()
    {
        using var session = new ClientSession();
        Enter(session);
        Chat(session, "/transfer fail");
        Assert.True(session.Until(() => GameObject.Find(Frozen) != null));
        Assert.True(session.Until(() => GameObject.Find(Frozen) == null));
        // A refused transfer leaves the handlers unregistered and the region unchanged.
        Assert.False(App.GameClient.HandlersRegistered);
        Assert.Equal("Valley", App.CurrentRegion);
    }

    [Fact]
    public void TheFrozenFrameStaysWhileTheClientIsNotReady()
    {
        using var session = new ClientSession();
        Enter(session);
        // While FLJCEDLLPDM is true, the frozen texture must stay.
        App.GameClient.FLJCEDLLPDM = true;
        Chat(session, "/transfer fail");
        Assert.True(session.Until(() => GameObject.Find(Frozen) != null));
        // The half-second wait shows that the frame is held, not just slow to go.
        session.Do("wait 0.5");
        Assert.NotNull(GameObject.Find(Frozen));
        App.GameClient.FLJCEDLLPDM = false;
        Assert.True(session.Until(() => GameObject.Find(Frozen) == null));
    }

    [Fact]
    public void ACharacterStartingInTheLoginRegionEntersItOverTheLoginScreenAndIsMovedOnToTheValley()
    {
        using var session = new ClientSession(new GameServer.ServerOptions { StartRegion = "Login" });
        session.LogIn();
        session.Do("click " + ClientSession.Login + "ServerList/Rows/0", "click " + ClientSession.Login + "ServerList/LaunchButton");
        // Frame by frame: the server moves it on as soon as it has loaded.
        for (int i = 0; i < 600 && GameObject.Find("/GameUI") == null; i++) GameStart.RunFrames(0);
        GameUI ui = GameObject.Find("/GameUI").GetComponent<GameUI>();
        // The Login region has no chat window and uses flexible UI scaling.
        Assert.Null(ui.ChatWindow);
        Assert.Equal(UIRoot.ScalingStyle.Flexible, ui.GetComponent<UIRoot>().scalingStyle);
        Assert.Null(GameObject.Find("/UI Root/LoginUI"));
        Assert.NotNull(GameObject.Find("/ClientObjectManager"));
        Assert.Equal("Login", App.CurrentRegion);
        Assert.True(session.Until(() => App.CurrentRegion == "Valley" && App.Player != null, 10f));
        Assert.NotNull(GameObject.Find(ClientSession.Hud + "ChatWindow"));
    }

    [Fact]
    public void TheLoginRegionCanOnlyBeEnteredFromTheLoginScreen()
    {
        using var session = new ClientSession();
        Enter(session);
        Exception refused = Assert.Throws<Exception>(() => App.HandleEnterLoginRegion());
        // The message is compared exactly, so rewording it breaks this test.
        Assert.Equal("Going back to login map is not yet supported!", refused.Message);
    }

    [Fact]
    public void AnimationAndEffectEventsPlayOnTheVillagerAtThePlayerAndBetweenThem()
    {
        using var session = new ClientSession();
        LocalPlayer player = Enter(session);
        DynamicObject villager = Object(2003);
        Animator body = villager.transform.Find("Model").GetComponent<Animator>();
        Chat(session, "/anim wave");
        // The state's short name must be exactly "wave" to match the hash.
        Assert.True(session.Until(() => body.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("wave")));
        Chat(session, "/effect Sparkles");
        Assert.True(session.Until(() => villager.transform.Find("EffectHitPoint/Sparkles") != null));
        // With id 0, the effect plays at the root of the scene at the player's position.
        Chat(session, "/effect Sparkles 0");
        Assert.True(session.Until(() => GameObject.Find("/Sparkles") != null));
        Assert.Equal(player.transform.position, GameObject.Find("/Sparkles").transform.position);
        // The effect runs from object 1001 to 2003. The projectile must target the villager's
        // GameObject.
        Chat(session, "/effect Fireball 1001 2003");
        Assert.True(session.Until(() => GameObject.Find("/Fireball") != null));
        Assert.Same(villager.gameObject, GameObject.Find("/Fireball").GetComponent<ProjectileEffect>().TargetObject);
        Chat(session, "/stopeffect Sparkles");
        Assert.True(session.Until(() => villager.transform.Find("EffectHitPoint/Sparkles") == null));
    }

    [Fact]
    public void SoundAndMusicEventsPlayAndStop()
    {
        using var session = new ClientSession();
        LocalPlayer player = Enter(session);
        DynamicObject chest = Object(2002);
        // The live list is held and reread inside Until. This relies on the field keeping the same
        // list.
        List<EventInstance> sounds = Field<List<EventInstance>>(chest, typeof(DynamicObject), "fmodEventInstances");
        Chat(session, "/sound event:/chest/creak 2002");
        Assert.True(session.Until(() => sounds.Count == 1 && Playing(sounds[0]) == "event:/chest/creak"));
        Chat(session, "/stopsound event:/chest/creak 2002");
        // A stopped sound is removed from the object's list.
        Assert.True(session.Until(() => sounds.Count == 0));
        Chat(session, "/music event:/music/valley");
        Assert.True(session.Until(() => Playing(Field<EventInstance>(player, typeof(LocalPlayer), "music")) == "event:/music/valley"));
        // /music with no event stops the music.
        Chat(session, "/music");
        Assert.True(session.Until(() => Playing(Field<EventInstance>(player, typeof(LocalPlayer), "music")) == null));
    }

    [Fact]
    public void TheVillagerWalksTheWaypointsTheServerSendsOnTheGround()
    {
        using var session = new ClientSession();
        Enter(session);
        DynamicObject villager = Object(2003);
        Chat(session, "/wander");
        // Passing x = 1 shows the walk has begun. The walk must end within 0.01 of (4, 0, 10),
        // with y still 0.
        Assert.True(session.Until(() => villager.transform.position.x > 1f));
        Assert.True(session.Until(() => Vector3.Distance(villager.transform.position, new Vector3(4f, 0f, 10f)) < 0.01f));
        Assert.Equal(0f, villager.transform.position.y);
    }

    [Fact]
    public void ADestroyedObjectLeavesTheWorld()
    {
        using var session = new ClientSession();
        Enter(session);
        GameObject signpost = Object(2001).gameObject;
        Chat(session, "/destroy 2001");
        // Hidden at once and taken off the lookups, then pooled.
        Assert.True(session.Until(() => Object(2001) == null && !signpost.activeInHierarchy));
    }

    [Fact]
    public void PermanentStatesShowOnTheMapsGateAndAResetClearsThem()
    {
        using var session = new ClientSession();
        Enter(session);
        GameObject bars = GameObject.Find("/Gate/Bars");
        // States apply to permanent objects only once they are registered, so id 1 must be present
        // first.
        Assert.True(session.Until(() => ClientObjectManager.Instance.PermanentObjectLookup.ContainsKey(1)));
        Chat(session, "/state 1 1");
        Assert.True(session.Until(() => !bars.activeSelf));
        Chat(session, "/state 1 0");
        Assert.True(session.Until(() => bars.activeSelf));
        Chat(session, "/state 1 1");
        Assert.True(session.Until(() => !bars.activeSelf));
        // "/state 0" with no value clears every state, which brings the bars back.
        Chat(session, "/state 0");
        Assert.True(session.Until(() => bars.activeSelf));
    }

    [Fact]
    public void APermanentObjectRegisteringAfterTheStatesArrivedTakesItsState()
    {
        using var session = new ClientSession();
        Enter(session);
        Chat(session, "/state 2 1");
        // The late gate is built only after the state for id 2 has arrived.
        Assert.True(session.Until(() => ClientObjectManager.Instance.IsLoading));
        GameObject late = new GameObject("LateGate");
        ClientObject permanent = late.AddComponent<ClientObject>();
        permanent.PermanentObject = true;
        permanent.PermanentId = 2;
        GameObject bars = new GameObject("Bars");
        bars.transform.SetParent(late.transform, false);
        // State 1 for id 2 must hide the object set as HideMesh.
        late.AddComponent<HideMeshStateHandler>().HideMesh = bars;
        Assert.True(session.Until(() => !bars.activeSelf));
    }

    [Fact]
    public void ChangingTheAttachedObjectMakesTheVillagerThePlayer()
    {
        using var session = new ClientSession();
        LocalPlayer before = Enter(session);
        ulong id = before.ObjectId;
        GameObject villager = Object(2003).gameObject;
        Chat(session, "/possess 2003");
        // The old player reads as null through Unity's == once it is destroyed.
        Assert.True(session.Until(() => App.Player != null && App.Player.gameObject == villager && before == null));
        // The exact type is compared, so a subclass of MobileInstance would fail.
        Assert.Equal(typeof(MobileInstance), Object(id).GetType());
    }
}

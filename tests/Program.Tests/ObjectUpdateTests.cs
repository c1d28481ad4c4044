using System;
using CoreUtil.ShardEngineMath;
using FMOD.Studio;
using UnityEngine;
using Xunit;
using static WorldEventTests;

/// <summary>
/// The server's object updates from the start: properties (the player's combat mode and stance, the door, every
/// property handler on the world's objects), permanent states, collision bounds, stats that grow, appearance and
/// viewport, and the arrow that tracks the other player. What the engine would draw is read as the host's view
/// (EngineHost.Describe) shows it.
/// </summary>
public class ObjectUpdateTests : ErrorFreeTests
{
    const string Hud = ClientSession.Hud;

    static LocalPlayer EnterAll(ClientSession session)
    {
        LocalPlayer player = Enter(session);
        // Entering returns before the monolith and the other player arrive, so both are awaited
        // before any test looks them up.
        Assert.True(session.Until(() => Object(GameServer.Server.MonolithId) != null && Object(GameServer.Server.OtherPlayerId) != null));
        return player;
    }

    static string View(ulong id) => EngineHost.Describe(Object(id).gameObject);

    // Each command in turn, until the view of the object it names shows the one text and not the other.
    static void Steps(ClientSession session, Func<string, GameObject> named, params (string Command, string Shows, string Hides)[] steps)
    {
        foreach ((string command, string shows, string hides) in steps)
        {
            Chat(session, command);
            // The object is looked up again on every poll from the command's second word, its id.
            // For "/prop 2006 Weight 55" that is "2006".
            string view() => EngineHost.Describe(named(command.Split(' ')[1]));
            // A null Hides checks only the shown text; the failure message carries the last view
            // seen.
            Assert.True(session.Until(() => view().Contains(shows) && (hides == null || !view().Contains(hides))), command + ": " + view());
        }
    }

    /// <summary>
    /// The path map is indexed on the ground plane, so the world z goes in the Vec2's second slot.
    /// </summary>
    static bool Blocked(float x, float z) => ClientObjectManager.Instance.CollisionPathMap.GetNodeAt(new Vec2(x, z)).Blocked;

    [Fact]
    public void TheDoorOpensAndClosesByUseAndBlocksThePathWhileShut()
    {
        using var session = new ClientSession();
        EnterAll(session);
        ulong door = GameServer.Server.DoorId;
        Assert.IsType<DoorInstance>(Object(door));
        // This node is blocked as soon as the objects are in, while the door's own node has to be
        // awaited.
        Assert.True(Blocked(12f, 19.5f));
        Assert.True(session.Until(() => Blocked(6.5f, 6.5f)));
        Chat(session, "/use " + door);
        Assert.True(session.Until(() => View(door).StartsWith("PickerBounds, Leaf(WoodDoorOpen)") && !View(door).Contains("Shut")));
        // Checked without waiting: by the time the view shows the door open, the path under it is
        // already free.
        Assert.False(Blocked(6.5f, 6.5f));
        Chat(session, "/use " + door);
        Assert.True(session.Until(() => View(door).Contains("Leaf(WoodDoorClose), Shut")));
        Assert.True(Blocked(6.5f, 6.5f));
        Chat(session, "/prop " + door + " IsLocked true");
        Assert.True(session.Until(() => View(door).Contains("Lock")));
    }

    [Fact]
    public void TheCombatIndicatorStanceAndAnimationFollowThePlayersProperties()
    {
        using var session = new ClientSession();
        LocalPlayer player = EnterAll(session);
        Animator model = player.transform.Find("Model").GetComponent<Animator>();
        session.Do("key Space");
        Assert.True(session.Shows(Hud + "CombatToggle/Combat: Combat"));
        Assert.Equal(Animator.StringToHash("Draw"), model.GetCurrentAnimatorStateInfo(0).shortNameHash);
        session.Do("key Space");
        Assert.True(session.Shows(Hud + "CombatToggle/Peace: Peace"));
        session.Do("click " + Hud + "DefensiveStance");
        Assert.True(session.Shows(Hud + "DefensiveStance/Active: DefensiveStance (active)"));
        Assert.Contains(Hud + "PassiveStance/Inactive: PassiveStance", session.Screen());
        Assert.Equal("Defensive", player.GetObjectProperty<string>("CombatStance"));
        // The expected value is the opposite of whatever the toggle starts at, so the test assumes
        // no starting state.
        bool on = !AutotargetToggle.IsAutotargetOn;
        session.Do("click " + Hud + "AutoTargetToggle");
        Assert.True(session.Until(() => player.GetObjectProperty<bool>("Autotarget") == on));
    }

    [Fact]
    public void EachPropertyHandlerShowsWhatTheServerSets()
    {
        using var session = new ClientSession();
        EnterAll(session);
        Assert.Contains("Body(Idle)", View(2013));
        Assert.Contains("Post(Oak", View(2001));
        // The steps run in order, each from the state the one before left, so reordering or
        // removing one changes what the next must show.
        Steps(session, id => Object(ulong.Parse(id)).gameObject,
            ("/use 2006", "(KeepWoodDoorClose), PickerBounds, Open, Intact", "Shut"),
            ("/prop 2006 VisualState Damaged", "Open, Damaged", "Intact"),
            ("/prop 2006 VisualState Gone", "Open, Intact", "Damaged"),
            ("/prop 2006 IsDestroyed true", "Intact", null),
            ("/prop 2006 DoorState Destroy", "(KeepWoodDoorOpen), PickerBounds, Rubble, Intact", null),
            ("/use 2007", "Handle(Activate), Lamp", null),
            ("/use 2007", "Handle(Reset)", "Lamp"),
            ("/use 2008", "Spikes(Trigger), Flames, Flames/Fire(emitting), Flames/Glow(light)", null),
            ("/use 2008", "Spikes(Reset), Flames, Flames/Fire", "Glow"),
            ("/prop 2009 Weight 55", "Book2", "Book3"),
            ("/prop 2009 Variation 3,40,1;1,12,0", "Book3(Book | _Color=#000000FF _Hue=40", "Book1"),
            ("/prop 2010 Weight 70", "Log1", "Log2"),
            ("/prop 2010 VisualState Stage3", "Log1, Log2, Log3", null),
            ("/prop 2011 AnimationParamater 1", "Bob(SwingPendulum)", null),
            ("/prop 2012 AnimationParamater 180", "@0.5)", null),
            ("/prop 2013 Animation Dance", "Body(Dance)", null),
            ("/prop 2013 AnimationParameter Wave", "Arms(Wave)", null),
            ("/prop 2014 Marker:COLOR:_Color #FF0000", "Circle(Marker (Instance) _Color=#FF0000FF", null),
            ("/prop 2015 EndTurn true", "Model(EndTurn=True)", null),
            ("/prop 2001 IsLit true", "Post(Oak", null),
            ("/prop 2001 Text Welcome", "Board/Text(\"Welcome\")", null),
            ("/prop 2001 Variation Pine", "Board(Pine", "OakTrim"),
            ("/prop 2001 EmissionColor #00FF00", "Board(Pine (Instance) _EmissionColor=#00FF00FF", null),
            ("/prop 2001 Style Hanging", "Chains, PineTrim", "Post"),
            ("/prop 2001 Style Gone", "PineTrim", "Chains"));
        // The Hanging style hid the post, so its change to pine is checked in the log rather than
        // in the view.
        Assert.Contains("Post(Pine", log.Text);
        var lantern = Object(2001).GetComponent<ToggleSoundObjectProperty>();
        // The field is read by reflection; lighting the lantern must leave its sound event
        // playing.
        Assert.Equal("event:/objects/lantern", Playing(Field<EventInstance>(lantern, typeof(ToggleSoundObjectProperty), "eventInstance")));
        Chat(session, "/prop 2003 Title Elder");
        Assert.True(session.Shows("/MapData/GameUI/OverheadPanels/OverheadPanel2003/Title: Elder"));
        Chat(session, "/prop 2003 IsLocked true");
        // A property the object lacks is answered with an error line rather than ignored.
        Assert.True(session.Shows(": Object 2003 has no property IsLocked"));
    }

    [Fact]
    public void EachVisualStateHandlerShowsThePermanentObjectsState()
    {
        using var session = new ClientSession();
        EnterAll(session);
        // The state ids map to scene objects: 1 to the gate, 3 to the shrine and any other to the
        // tree.
        Steps(session, id => GameObject.Find(id == "1" ? "/Gate" : id == "3" ? "/Shrine" : "/Tree"),
            ("/state 1 2", "Bars, ChainLeft, ChainRight, Plank1, Plank2, Broken, Arch(Iron (Instance) _Hue=40)", "Closed"),
            ("/state 1 1", "Plank1, Open, Arch(Iron (Instance) _Hue=12)", "Chain"),
            ("/state 3 2", "(Activate FillPercent=50), GroundEffect1, GroundEffect2, Pentagram(Clone)", null),
            ("/state 3 1", "(Deactivate FillPercent=0), GroundEffect1(Visible=False), GroundEffect2(Visible=False)", "Pentagram"),
            ("/state 4 1", "Stump", "Full"),
            ("/state 4 3", "FullHQ, TransparencyCollider", "Stump"));
    }

    [Fact]
    public void AnObjectTakesTheAppearanceOfAnotherClientId()
    {
        using var session = new ClientSession();
        EnterAll(session);
        DynamicObject villager = Object(2003);
        Chat(session, "/appearance 2003 18");
        Assert.True(session.Until(() => villager.transform.Find("Model/Obelisk") != null && villager.transform.Find("Model").GetComponent<Animator>() != null));
        // The model comes from client id 18, but the display name stays the villager's.
        Assert.Equal(18, villager.ClientObjectProxy.ClientId);
        Assert.Equal("Villager", villager.DisplayName);
        // A plain object's new model joins the renderers that take its hue, tint and picker colour.
        DynamicObject door = Object(2005);
        Chat(session, "/appearance 2005 18");
        Assert.True(session.Until(() => door.transform.Find("Model/Obelisk") != null));
        Assert.Contains(door.transform.Find("Model/Obelisk").GetComponent<Renderer>(), door.GetRenderCompCache());
    }

    [Fact]
    public void AStatWithARateGrowsUpToItsMaximum()
    {
        using var session = new ClientSession();
        LocalPlayer player = EnterAll(session);
        Chat(session, "/stat " + player.ObjectId + " Health 50 20 60");
        Assert.True(session.Shows(Hud + "StatusBars/HealthBar/Label: 5"));
        // The health climbs to 60 and is still 60 half a second later, so growth stops at the
        // maximum.
        Assert.True(session.Shows(Hud + "StatusBars/HealthBar/Label: 60"));
        session.Do("wait 0.5");
        Assert.Equal(60.0, player.GetStatByName("Health"));
        Chat(session, "/stat 2015 Ratio 0 2 1");
        Renderer obelisk = Object(2015).transform.Find("Model/Obelisk").GetComponent<Renderer>();
        // The ratio stat drives the obelisk material's _IncorporealRatio, polled until it passes
        // 0.5.
        Assert.True(session.Until(() => obelisk.material.GetFloat("_IncorporealRatio") > 0.5f));
    }

    [Fact]
    public void AnArrowPointsAtTheOtherPlayerFarOffAndTakesItsFriendlinessFromItsName()
    {
        using var session = new ClientSession();
        EnterAll(session);
        const string Arrow = Hud + "TrackingPanel/Arrow2020";
        Assert.True(session.Until(() => GameObject.Find(Arrow) != null));
        UISprite sprite = GameObject.Find(Arrow).GetComponentInChildren<UISprite>();
        Assert.Equal(2020ul, GameObject.Find(Arrow).GetComponent<TrackingArrow>().OwnerId);
        // The arrow starts red. The viewport command turns it green and sets the move speed to 2
        // in the same update.
        Assert.True(session.Until(() => sprite.color == Color.red));
        Chat(session, "/viewport 2020 Friendly 2");
        Assert.True(session.Until(() => sprite.color == Color.green));
        Assert.Equal(2f, ((MobileInstance)Object(2020)).MoveSpeed);
        // Only the other player gets an arrow; the villager 2003 has none.
        Assert.Null(GameObject.Find(Hud + "TrackingPanel/Arrow2003"));
    }
}

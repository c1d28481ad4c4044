using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using static WorldEventTests;

/// <summary>
/// Key bindings from the server, the cast lock, scenery fading and the panels' handlers from the start. No test may
/// leave an error in the log.
/// </summary>
public class InputTests : ErrorFreeTests
{
    const string Hud = ClientSession.Hud;
    const string Settings = "/MapData/GameUI/CommonUI/SettingsPanel/";

    [Fact]
    public void TheServersKeyBindingAndCaptionShowInTheSettingsAndTheKeyRunsTheAction()
    {
        using var session = new ClientSession();
        WorldEventTests.Enter(session);
        Chat(session, "/keybind CustomAction1 N");
        Chat(session, "/keybindname CustomAction1 Gather Herbs");
        Assert.True(session.Until(() => log.Text.Contains("KeyBindName: CustomAction1")));
        HudTests.OpenSettings(session, "Keyboard");
        session.Do("move " + Settings + "KeyboardPage/ScrollBar 0 90", "hold Mouse0", "move " + Settings + "KeyboardPage/ScrollBar 0 -100", "release Mouse0");
        Assert.True(session.Shows("KeyboardControlEntry/Name: Use Custom Action Gather Herbs"));
        Assert.Contains("KeyboardControlEntry/Key: N", session.Screen());
        session.Do("click " + Settings + "CloseButton", "key N");
        Assert.True(session.Shows("InfoMessages/Line2: Custom action 1."));
    }

    [Fact]
    public void ACastHoldsTheActionLockSoTheCancelKeyStopsItAndKeepsTheTarget()
    {
        using var session = new ClientSession();
        WorldEventTests.Enter(session);
        session.Do("key Tab", "wait 0.3");
        Chat(session, "/cast Fireball");
        Assert.True(session.Until(() => InputController.Instance.IsCasting));
        session.Do("key Escape");
        Assert.False(InputController.Instance.IsCasting);
        session.Do("wait 1.5");
        string screen = session.Screen();
        Assert.Contains("TargetPanel/Name: Villager", screen);
        Assert.DoesNotContain("hits the Villager", screen);
    }

    [Fact]
    public void SceneryBetweenTheCameraAndThePlayerFadesAndComesBack()
    {
        using var session = new ClientSession();
        WorldEventTests.Enter(session);
        bool Ruin(string alpha) => session.Until(() => log.Text.Split("[View] Ruin: ")[^1].Split('\n')[0].EndsWith("Wall(Stone (Instance) _Alpha=" + alpha + ")"));
        session.Do("hold RightArrow", "wait 0.5", "release RightArrow");
        Assert.True(Ruin("0.2"));
        session.Do("hold LeftArrow", "wait 0.5", "release LeftArrow");
        Assert.True(Ruin("1"));
    }

    [Fact]
    public void ThePanelsAnswerTheirScrollLockZoomAndHoverEvents()
    {
        using var session = new ClientSession();
        WorldEventTests.Enter(session);
        foreach (string line in new[] { "first", "second", "third" }) Chat(session, line + " line, long enough to wrap");
        Assert.True(session.Shows("Bob: third line"));
        session.Do("click " + Hud + "ChatWindow/ScrollUpButton", "click " + Hud + "ChatWindow/Lock");
        Assert.True(session.Shows("ChatWindow/Lines/8/Label: Bob: first line, long enough to wrap"));
        Assert.Contains("ChatWindow/Lock: [sprite lock]", session.Screen());

        Chat(session, "/use 2002");
        const string Chest = "/MapData/GameUI/TopLeftAnchor/ContainerWindow(Container2002)/";
        Assert.True(session.Until(() => GameObject.Find(Chest + "OtherButtons/PlusButton") != null));
        UITexture view = GameObject.Find(Chest + "Texture").GetComponent<UITexture>();
        int width = view.width;
        session.Do("click " + Chest + "OtherButtons/PlusButton");
        Assert.Equal(width * 1.25f, view.width, 0);

        HudTests.OpenSettings(session, "Mouse");
        session.Do("move " + Settings + "MousePage/Pathfinding", "wait 0.1");
        Assert.True(session.Shows("TooltipDefault/Text: [0099FF]Enable Click to Move[-]"));
        const string Side = "/MapData/GameUI/TopLeftAnchor/DynamicWindow(Character1001)/CharacterWindow/LeftFrame";
        session.Do("click " + Settings + "CloseButton", "key C");
        Assert.True(session.Until(() => GameObject.Find(Side) != null));
        session.Do("click " + Side + "/ExpandButton");
        Transform side = GameObject.Find(Side).transform;
        Assert.True(session.Until(() => side.GetComponent<TweenPosition>().tweenFactor == 0f));
        session.Do("move " + Side + "/ExpandButton", "wait 0.1");
        Assert.Equal(-37f, side.localPosition.x);
        session.Do("move 100 100", "wait 0.1");
        Assert.Equal(-34f, side.localPosition.x);
    }

    [Fact]
    public void SystemLinesTrimmedUnreadLeaveTheSystemTabsLineTotalTrue()
    {
        using var session = new ClientSession();
        WorldEventTests.Enter(session);
        ChatWindow chat = GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow;
        IList system = Field<IList>(chat, typeof(ChatWindow), "systemMessages");
        static object Of(object message, string field) => message.GetType().GetField(field).GetValue(message);
        // As ClientModule hands on each "info" line from the server, while the Chat tab is shown.
        for (int i = 0; i < 210; i++) chat.SystemMessage("Line " + i, "info");
        Assert.Equal(200, system.Count);
        int lines = system.Cast<object>().Sum(message => Math.Max(0, (int)Of(message, "LineCount")));
        Assert.Equal(lines, Field<int>(chat, typeof(ChatWindow), "systemLineCount"));
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules inside jobs the session tests cover end to end: the server list's tabs, sorting and scrolling, chat history and
/// scrolling, key mappings, the object pool, path thinning and countdown labels in windows.
/// </summary>
public class RulesTests
{
    const string Hud = ClientSession.Hud;
    const string List = ClientSession.Login + "ServerList/";

    static ApplicationController.ServerEntry Server(string name, bool official, int players, int latency, bool locked = false)
    {
        return new ApplicationController.ServerEntry { Name = "127.0.0.1:" + latency, Address = name, IsFull = official, IsOnline = locked,
            PlayerCount = players, MaxPlayers = players == 0 ? 0 : 10, Latency = latency, LastSeen = DateTime.MaxValue };
    }

    // The shown rows, top to bottom: name and players, the selected one starred.
    static string Rows()
    {
        // Only rows 0 to 3 are read and a missing row is skipped, so the string holds at most four
        // entries.
        return string.Join(", ", Enumerable.Range(0, 4).Select(i => GameObject.Find(List + "Rows/" + i)).Where(row => row != null).Select(row =>
            row.transform.Find("ServerName").GetComponent<UILabel>().text + " " + row.transform.Find("Players").GetComponent<UILabel>().text
            + (row.transform.Find("Hover").gameObject.activeSelf ? "*" : "")));
    }

    [Fact]
    public void TheServerListFiltersByTabAndSortsByTheClickedColumn()
    {
        using var session = new ClientSession();
        session.LogIn();
        var list = GameObject.Find(List).GetComponent<ServerListWidget>();
        list.OnServerListUpdate(new List<ApplicationController.ServerEntry> { Server("Bravo", true, 3, 50), Server("Alpha", true, 1, 80),
            Server("Delta", true, 2, 5, locked: true), Server("Charlie", true, 0, 20), Server("Foxtrot", true, 3, 10), Server("Echo", false, 2, 30) });
        // By default the official tab lists by name. Delta, built with locked set, does not
        // appear, and neither does Echo. Charlie, with no players, shows FULL.
        Assert.Equal("Alpha LOW, Bravo HIGH, Charlie FULL, Foxtrot HIGH", Rows());
        // Row 1, Bravo, is selected first; the star follows that entry through each re-sort.
        session.Do("click " + List + "Rows/1", "click " + List + "PlayersButton");
        Assert.Equal("Foxtrot HIGH, Bravo HIGH*, Alpha LOW, Charlie FULL", Rows());
        // A second click on the same column reverses the order.
        session.Do("click " + List + "PlayersButton");
        Assert.Equal("Charlie FULL, Alpha LOW, Bravo HIGH*, Foxtrot HIGH", Rows());
        session.Do("click " + List + "PingButton");
        // By ping the order is Foxtrot 10, Charlie 20, Bravo 50, Alpha 80, so row 1 shows 20.
        Assert.Equal("Foxtrot HIGH, Charlie FULL, Bravo HIGH*, Alpha LOW", Rows());
        Assert.Equal("20", GameObject.Find(List + "Rows/1/Ping").GetComponent<UILabel>().text);
        session.Do("click " + List + "Community");
        Assert.Equal("Echo OPEN", Rows());
        session.Do("click " + List + "Official");
        // Going back to the tab keeps the ping order but clears the selection.
        Assert.Equal("Foxtrot HIGH, Charlie FULL, Bravo HIGH, Alpha LOW", Rows());
    }

    [Fact]
    public void AScrolledServerListKeepsItsRowsWhenSentAgainAndAnEntryOutOfViewPingsNoRow()
    {
        using var session = new ClientSession();
        session.LogIn();
        var list = GameObject.Find(List).GetComponent<ServerListWidget>();
        List<ApplicationController.ServerEntry> entries = Enumerable.Range(0, 8).Select(i => Server("S" + i, true, 1, 100 + i)).ToList();
        list.OnServerListUpdate(entries);
        // After scrolling to the bottom the same list is sent again. Row 7 must still show S7, so
        // the resend does not rebuild from the top.
        list.ScrollBar.value = 1f;
        session.Do("wait 0.1");
        list.OnServerListUpdate(entries);
        session.Do("wait 0.1");
        Assert.Equal("S7", GameObject.Find(List + "Rows/7/ServerName")?.GetComponent<UILabel>().text);
        // S0 is out of view, so its new ping must update no row; row 4 still shows S4's latency of
        // 104.
        entries[0].Ping = new Ping("127.0.0.1");
        session.Do("wait 0.5");
        Assert.Equal("104", GameObject.Find(List + "Rows/4/Ping").GetComponent<UILabel>().text);
    }

    [Fact]
    public void ChatRecallsSentLinesAndScrollsBetweenTheNewestAndOldestLines()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        var input = GameObject.Find(Hud + "ChatWindow/Input").GetComponent<UIInput>();
        // "second" is sent twice but recalled once. Going up past the oldest line gives an empty
        // input, and going down again brings back "first".
        foreach (string line in new[] { "first", "second", "second" })
        {
            session.Do("type " + Hud + "ChatWindow/Input " + line, "key Return", "wait 0.1");
        }
        string Recall(string key)
        {
            session.Do("key " + key, "wait 0.05");
            return input.value;
        }
        Recall("Return");
        Assert.Equal(new[] { "second", "first", "", "first" }, new[] { Recall("UpArrow"), Recall("UpArrow"), Recall("UpArrow"), Recall("DownArrow") });
        var chat = GameObject.Find(Hud + "ChatWindow").GetComponent<ChatWindow>();
        // Twenty incoming lines push the sent ones out of view. Forty clicks each way are more
        // than enough to reach the oldest line and then the newest, so clicks past either end must
        // not carry beyond it.
        for (int i = 0; i < 20; i++) chat.OnChatArrived("Bob", "line " + i);
        session.Do("wait 0.1");
        Assert.DoesNotContain("Label: Bob: first", session.Screen());
        for (int i = 0; i < 40; i++) chat.OnScrollUpClicked(null);
        session.Do("wait 0.1");
        Assert.Contains("Label: Bob: first", session.Screen());
        for (int i = 0; i < 40; i++) chat.OnScrollDownClicked(null);
        session.Do("wait 0.1");
        Assert.Contains(Hud + "ChatWindow/Lines/0/Label: Bob: line 19", session.Screen());
    }

    [Fact]
    public void AKeyMappingTakesACustomKeyAndModifierAndResetsToItsDefault()
    {
        EngineHost.Reset();
        // A fresh data folder keeps another run's saved mapping out; Load below reads only what
        // Remap saved here.
        EngineHost.DataFolder = Directory.CreateTempSubdirectory("keys").FullName;
        var mapping = new InputController.KeyMapping { DefaultKey = KeyCode.F, ProfileId = "Jump" };
        bool Pressed(params KeyCode[] keys)
        {
            foreach (KeyCode key in keys) EngineHost.SetKey(key, true);
            EngineHost.Step(0.02f);
            bool down = mapping.GetKeyDown();
            foreach (KeyCode key in keys) EngineHost.SetKey(key, false);
            EngineHost.Step(0.02f);
            return down;
        }
        Assert.True(Pressed(KeyCode.F));
        // The modifier must match exactly: Shift with F does not fire an unmodified mapping, and 1
        // alone does not fire Shift+1.
        Assert.False(Pressed(KeyCode.LeftShift, KeyCode.F));
        mapping.Remap(KeyCode.Alpha1, KeyCode.LeftShift);
        Assert.Equal("LSHIFT+1", mapping.DisplayName);
        Assert.False(Pressed(KeyCode.Alpha1));
        Assert.True(Pressed(KeyCode.LeftShift, KeyCode.Alpha1));
        var loaded = new InputController.KeyMapping { DefaultKey = KeyCode.F, ProfileId = "Jump" };
        loaded.Load();
        Assert.Equal("LSHIFT+1", loaded.DisplayName);
        mapping.Remap(KeyCode.Insert);
        Assert.Equal("Ins", mapping.DisplayName);
        mapping.Remap(KeyCode.Alpha1, KeyCode.LeftShift);
        // Reset also saves, so a freshly loaded mapping reads the default F again.
        mapping.Reset();
        Assert.Equal("F", mapping.DisplayName);
        loaded = new InputController.KeyMapping { DefaultKey = KeyCode.F, ProfileId = "Jump" };
        loaded.Load();
        Assert.Equal("F", loaded.DisplayName);
    }

    [Fact]
    public void ThePoolReusesAReleasedObjectOfTheSameGroupAndDropsTheOldestPastItsLimit()
    {
        EngineHost.Reset();
        // The limit of 2 counts released objects across all groups. With three released, the first
        // one released is destroyed, while group 2's is still handed back.
        var pool = new ObjectPool2(2);
        var prefab = new GameObject("Prefab");
        Transform parent = new GameObject("Parent").transform;
        GameObject first = pool.PoolInstantiate(1, prefab);
        pool.PoolDestroy(1, first);
        Assert.False(first.activeSelf);
        // A released object is reused only for the same group key, so group 2 gets a new one.
        Assert.NotSame(first, pool.PoolInstantiate(2, prefab));
        GameObject again = pool.PoolInstantiate(new Vector3(1f, 2f, 3f), Quaternion.identity, 1, prefab, parent);
        Assert.Same(first, again);
        // A reused object is reactivated and takes the given parent and local position.
        Assert.True(again.activeSelf && again.transform.parent == parent && again.transform.localPosition == new Vector3(1f, 2f, 3f));
        GameObject[] made = { pool.PoolInstantiate(1, prefab), pool.PoolInstantiate(2, prefab), pool.PoolInstantiate(3, prefab) };
        pool.PoolDestroy(1, made[0]);
        pool.PoolDestroy(2, made[1]);
        pool.PoolDestroy(3, made[2]);
        // Unity destroys at the end of the frame, so a step must pass before the check.
        EngineHost.Step(0.02f);
        Assert.True(made[0] == null);
        Assert.Same(made[1], pool.PoolInstantiate(2, prefab));
    }

    [Fact]
    public void PathThinningKeepsOnlyPointsBeyondTheToleranceAndEveryCornerOfAClosedPath()
    {
        // Against the line (0,0) to (10,0), the point (5,0.2) is 0.2 off. Against (10,0) to
        // (10,10), the point (10.5,5) is 0.5 off. Both are within 1.5, so only the corners remain.
        var open = new List<Vector2> { new Vector2(0f, 0f), new Vector2(5f, 0.2f), new Vector2(10f, 0f), new Vector2(10.5f, 5f), new Vector2(10f, 10f) };
        var kept = new List<Vector2> { new Vector2(0f, 0f), new Vector2(10f, 0f), new Vector2(10f, 10f) };
        Assert.Equal(kept, PathGeometry.DouglasPeuckerReduction(open, 1.5f));
        Assert.Equal(kept, PathGeometry.DouglasPeucker(open, 0, open.Count - 1, 1.5f));
        var edge = new List<Vector2> { new Vector2(0f, 0f), new Vector2(5f, 1f), new Vector2(10f, 0f) };
        // (5,1) lies exactly 1 off with a tolerance of 1, and a distance equal to the tolerance is
        // dropped.
        Assert.Equal(2, PathGeometry.DouglasPeuckerReduction(edge, 1f).Count);
        var square = new List<Vector2> { new Vector2(0f, 0f), new Vector2(10f, 0f), new Vector2(10f, 10f), new Vector2(0f, 10f), new Vector2(0f, 0f) };
        // A closed path begins and ends at one point, so there is no end-to-end line to measure
        // from; every corner must still be kept.
        Assert.Equal(square, PathGeometry.DouglasPeuckerReduction(square, 1f));
    }

    [Fact]
    public void CountdownLabelsRunDownInTheirFormatAndPlainLabelsStayAsSent()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        session.Do("type " + Hud + "ChatWindow/Input /challenge", "key Return", "key K");
        const string Panels = "/MapData/GameUI/TopLeftAnchor/";
        // Each pattern fixes how many digits the seconds take in its format, and the newline ends
        // the label there.
        Assert.True(session.Until(() => Regex.IsMatch(session.Screen(), Regex.Escape(Panels + "DynamicWindow(ChallengeWindow)/Label: Season ends in 1h 2m ") + @"\ds\n")));
        Assert.True(session.Until(() => Regex.IsMatch(session.Screen(), Regex.Escape(Panels + "DynamicWindow(SkillWindow)/Label: Next gain in 1m ") + @"\d\ds\n")));
        GameObject plain = GameObject.Find(Panels + "DynamicWindow(ChallengeWindow)/Label");
        Assert.Equal("ChallengeWindow: Bob", plain.GetComponent<UILabel>().text);
        // A label with no countdown gets no timer parser and keeps its text as sent.
        Assert.Null(plain.GetComponent<DynamicWindowLabelTimerParser>());
    }
}

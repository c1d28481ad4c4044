using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using ZenFulcrum.EmbeddedBrowser;

/// <summary>
/// Server-driven windows, HTML windows, context menus, containers and the backpack from the start.
/// </summary>
public class WindowTests : ErrorFreeTests
{
    /// <summary>
    /// Every path below starts at the scene root, so renaming a parent object breaks each lookup
    /// built on these constants.
    /// </summary>
    const string Hud = ClientSession.Hud;
    const string Panels = "/MapData/GameUI/TopLeftAnchor/";
    /// <summary>
    /// The chest window takes its name from container object 2002, the id that OpenChest sends with
    /// /use.
    /// </summary>
    const string Chest = Panels + "ContainerWindow(Container2002)/";

    /// <summary>
    /// All slash commands in these tests go through the chat input; Return sends the line.
    /// </summary>
    static void Chat(ClientSession session, string text) => session.Do("type " + Hud + "ChatWindow/Input " + text, "key Return");

    /// <summary>
    /// The option is the name of the child under the settings button's ContextMenu, such as "Bug
    /// Report" or "Help Report".
    /// </summary>
    static void Menu(ClientSession session, string option) => session.Do("click " + Hud + "SettingsButton", "click " + Hud + "SettingsButton/ContextMenu/" + option);

    /// <summary>
    /// Panels are looked up by panel name, for example "HelpWindow" or "Character" plus the
    /// player's id, not by scene path.
    /// </summary>
    static bool Open(string panel) => FloatingPanelManager.Instance.HasPanel(panel);

    // The path of a window's button (buttons are named by their order) that has this caption.
    static string Button(string window, string caption) =>
        window + GameObject.Find(window).GetComponentsInChildren<UILabel>().First(label => label.text == caption).transform.parent.name;

    // A right-click on the object in the world.
    static void RightClick(ClientSession session, ulong id)
    {
        // Server objects arrive after entering the world, so this waits until the object exists
        // before pointing at it.
        Assert.True(session.Until(() => ClientObjectManager.Instance.GetDynamicObjectById(id) != null));
        // The path is "/" plus the object's name, so this only finds objects that sit at the top
        // of the scene. Mouse1 is Unity's right button.
        session.Do("move /" + ClientObjectManager.Instance.GetDynamicObjectById(id).name, "hold Mouse1", "wait 0.05", "release Mouse1");
    }

    // The client retries an open for ten frames (COM.TheShotInTheDarkness): a close in that time would be undone.
    static void LetTheOpenSettle(ClientSession session)
    {
        // With a start at frame 200, this returns once frame 211 is reached. That is past the ten
        // retried frames.
        int frame = EngineHost.Frame;
        session.Until(() => EngineHost.Frame > frame + 10);
    }

    static void OpenChest(ClientSession session)
    {
        Chat(session, "/use 2002");
        // Waiting for the second row means the list has been filled, not just that the window
        // exists.
        Assert.True(session.Shows(Chest + "ListView/Items/1/Item/Name: Gold Coins"));
        // Tests that close the chest need this wait, or the retried open would bring the chest
        // back.
        LetTheOpenSettle(session);
    }

    [Fact]
    public void HelpOpensAServerWindowWhoseCloseButtonTellsTheServer()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        Chat(session, "/help");
        Assert.True(session.Shows(Panels + "DynamicWindow(HelpWindow)/Label: HelpWindow: Bob"));
        // The caption finds the button because buttons are named only by their order.
        session.Do("click " + Button(Panels + "DynamicWindow(HelpWindow)/", "Close"));
        // This is checked without waiting: the window closes on the client at the click.
        Assert.False(Open("HelpWindow"));
        Assert.True(session.Received("Gameplay.DynamicWindowResponse"));
        // The server heard the close: the next /help opens the window again instead of closing it.
        Chat(session, "/help");
        Assert.True(session.Until(() => Open("HelpWindow")));
    }

    [Fact]
    public void TheHelpWindowHoldsEveryElementKindAndItsButtonsWork()
    {
        using var session = new ClientSession();
        LocalPlayer player = session.EnterWorld();
        Chat(session, "/help");
        const string Window = Panels + "DynamicWindow(HelpWindow)/";
        // The slider's label appears only once the window has built its elements.
        Assert.True(session.Shows(Window + "SkillSliderSwordsmanship/SkillLevelLabel: 50/100"));
        // An ability put on the action bar by its button shows in the window's action bar slot too.
        session.Do("click " + Button(Window, "To slot 1"));
        // Regex.Escape keeps the brackets and slashes of the path literal. The count must reach
        // exactly two.
        Assert.True(session.Until(() => Regex.Matches(session.Screen(), Regex.Escape(Window + "Square/Icon/IconSprite: [sprite Fireball]")).Count == 2));
        // One snapshot is taken so that every part is checked against the same screen.
        string screen = session.Screen();
        foreach (string part in new[] { "Label: HelpWindow: Bob", "ScrollableLabel/Label: Windows hold labels", "ScrollWindow/Elements/ScrollElement0/Label: Swordsmanship 50.0",
            "1/Label: Help", "New Game Object/2/Label1: Class", "New Game Object/2/Label2: Mortal", "New Game Object/3/Activated: [sprite ButtonActivated]",
            "New Game Object/4/Background: [sprite ToggleOn]", "New Game Object/5/Checkmark: [sprite Checkmark]", "New Game Object: [sprite Shield]",
            "Portrait" + player.ObjectId + "/CharacterTexture: [texture", "New Game Object/StatBarHealth/Label: 75 / 100", "Map/MapTexture: [texture Valley]",
            "Map/Icon2: [sprite MapMarker]", "Map/PlayerIndicator: [sprite PlayerArrow]", "ProgressBarSeason ends/Label: Season ends", "ContainerView/Texture: [texture",
            "TextFieldQuestion/Input/Label: Where is the chest?" })
        {
            // Entries ending in "[texture" are prefixes: they prove a texture is set, not which
            // one. The part is the failure message, so it names the missing element.
            Assert.True(screen.Contains(Window + part), part);
        }
        // The toggle steps to its next state and the server hears it; the $target button targets the villager.
        session.Do("click " + Window + "New Game Object/4");
        Assert.True(session.Shows("HelpWindow: Helmet hidden"));
        Assert.Contains(Window + "New Game Object/4/Background: [sprite ToggleOff]", session.Screen());
        // The check box is checked and unchecked again, and the server hears both changes.
        session.Do("click " + Window + "New Game Object/5", "click " + Window + "New Game Object/5");
        // Two "cloak" lines mean the server heard both changes, one per click.
        Assert.True(session.Until(() => Regex.Matches(session.Screen(), "HelpWindow: cloak").Count == 2));
        session.Do("click " + Button(Window, "Target the villager"));
        // This is checked at once, with no wait.
        Assert.Equal(2003ul, InputController.Instance.CurrentTarget.ObjectId);
        // The skill slider's thumb dragged halfway down its track sets the cap, which the server keeps.
        string thumb = Window + "SkillSliderSwordsmanship/CapSlider/Thumb";
        // The -148 offset stands for half the track. Resizing the track changes the cap that
        // results.
        session.Do("move " + thumb, "hold Mouse0", "move " + thumb + " -148 0", "release Mouse0");
        Assert.True(session.Shows("Swordsmanship capped at 50."));
        // The level stays at 50 and only the cap drops from 100 to 50.
        Assert.Contains(Window + "SkillSliderSwordsmanship/SkillLevelLabel: 50/50", session.Screen());
    }

    [Fact]
    public void TheMenuBarsCharacterButtonOpensTheCharacterWindowLitAndTheCKeyClosesIt()
    {
        using var session = new ClientSession();
        LocalPlayer player = session.EnterWorld();
        // The button component is fetched before the click so the waits below can read its
        // Highlight.
        UIImageButton lit = GameObject.Find(Hud + "MenuBar/CharacterButton").GetComponent<UIImageButton>();
        session.Do("click " + Hud + "MenuBar/CharacterButton");
        Assert.True(session.Until(() => Open("Character" + player.ObjectId) && lit.Highlight));
        session.Do("key C");
        Assert.True(session.Until(() => !Open("Character" + player.ObjectId) && !lit.Highlight));
        // GameObject.Find skips inactive objects, so this holds whether the window was destroyed
        // or only deactivated.
        Assert.Null(GameObject.Find(Panels + "DynamicWindow(Character" + player.ObjectId + ")"));
    }

    [Fact]
    public void TheCharacterWindowShowsLiveStatsThePaperdollAndABackpackButton()
    {
        using var session = new ClientSession();
        LocalPlayer player = session.EnterWorld();
        session.Do("key C");
        string window = Panels + "DynamicWindow(Character" + player.ObjectId + ")/";
        Assert.True(session.Shows(window + "Label: Health: 75"));
        Assert.Contains(window + "Label: Mana and stamina: 140", session.Screen());
        // The portrait model is built in its own render scene, named after the player's id.
        Assert.True(session.Until(() => GameObject.Find("/RenderScenes/RenderSceneRoot/PortraitScene" + player.ObjectId + "/Model") != null));
        // Button "0" is the backpack button, because buttons are named by order.
        session.Do("click " + window + "0");
        Assert.True(session.Until(() => Open("PlayerBackpack")));
    }

    const string TooltipText = "/MapData/GameUI/TooltipDefault/Text: ";

    [Fact]
    public void AWindowsButtonShowsItsTooltipWithItsCountdownWhileThePointerIsOnIt()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        Chat(session, "/help");
        Assert.True(session.Until(() => Open("HelpWindow")));
        session.Do("move " + Button(Panels + "DynamicWindow(HelpWindow)/", "Get unstuck"));
        // The text is matched only up to "0h 4m 5" because the countdown's last digits keep
        // changing.
        Assert.True(session.Shows(TooltipText + "Puts you back on safe ground. Ready for 0h 4m 5"));
        Assert.True(session.Until(() => Tooltip.mDefaultTooltip.text.alpha == 1f));
        session.Do("move 100 100");
        // The point 100 100 lies off the button, so the tooltip fades out to alpha 0.
        Assert.True(session.Until(() => Tooltip.mDefaultTooltip.text.alpha == 0f));
    }

    [Fact]
    public void TheCharacterWindowsBackpackButtonShowsThePacksTooltip()
    {
        using var session = new ClientSession();
        LocalPlayer player = session.EnterWorld();
        session.Do("key C");
        string window = Panels + "DynamicWindow(Character" + player.ObjectId + ")/";
        // The move needs the button to exist, and it is built after the key press.
        Assert.True(session.Until(() => GameObject.Find(window + "0") != null));
        session.Do("move " + window + "0");
        Assert.True(session.Shows(TooltipText + "Holds what you carry"));
        Assert.Contains("/MapData/GameUI/TooltipDefault/Title: Backpack", session.Screen());
    }

    [Fact]
    public void TheSkillWindowScrollsItsListCountsDownAndKeepsTheScrollWhenReopened()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        session.Do("key K");
        string rows = Panels + "DynamicWindow(SkillWindow)/ScrollWindow/Elements/";
        Assert.True(session.Shows(rows + "ScrollElement2/Label: Magery 20.0"));
        // Rows exist only for the visible range: at the top, rows 0 to 2 exist and row 3 does not.
        Assert.True(session.Until(() => GameObject.Find(rows + "ScrollElement3") == null));
        // Only the prefix is matched because the countdown's seconds change.
        Assert.Contains(Panels + "DynamicWindow(SkillWindow)/Label: Next gain in 1m 2", session.Screen());
        // The scroll bar runs from 0 to 1. Setting it to 1 puts the list at its end.
        GameObject.Find(Panels + "DynamicWindow(SkillWindow)/ScrollWindow/Scroll Bar").GetComponent<UIScrollBar>().value = 1f;
        Assert.True(session.Shows(rows + "ScrollElement4/Label: Fishing 5.0"));
        Assert.Null(GameObject.Find(rows + "ScrollElement1"));
        session.Do("key K");
        Assert.True(session.Until(() => !Open("SkillWindow")));
        session.Do("key K");
        Assert.True(session.Shows(rows + "ScrollElement4/Label: Fishing 5.0"));
        // After reopening, row 4 is shown and row 0 is absent, so the scroll position was kept.
        Assert.Null(GameObject.Find(rows + "ScrollElement0"));
    }

    [Fact]
    public void ABugReportsTextGoesBackWithSendAndTheServerRefreshesTheWindow()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        Menu(session, "Bug Report");
        Assert.True(session.Until(() => GameObject.Find(Panels + "DynamicWindow(BugReport)/TextFieldReport/Input") != null));
        session.Do("type " + Panels + "DynamicWindow(BugReport)/TextFieldReport/Input the door sticks", "click " + Panels + "DynamicWindow(BugReport)/0");
        Assert.True(session.Shows(Panels + "DynamicWindow(BugReport)/Label: Report received: the door sticks"));
        // The server's refresh reuses the window: only one DynamicWindow exists afterwards.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DynamicWindow>());
    }

    [Fact]
    public void RightClickingAnObjectOffersTheServersMenuAndAChoiceUsesIt()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        RightClick(session, 2001);
        Assert.True(session.Shows(Panels + "ContextMenu/Look/Label: Look"));
        session.Do("click " + Panels + "ContextMenu/Look");
        Assert.True(session.Shows("You see Signpost."));
        // This reads activeSelf on the panel itself, since the menu is hidden after a choice.
        Assert.False(GameObjectSingleton<ApplicationController>.Instance.GameUI.ContextMenuPanel.gameObject.activeSelf);
    }

    [Fact]
    public void TalkingToTheVillagerOpensTheServersTopicMenuAndTheTopicGoesBack()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        RightClick(session, 2003);
        Assert.True(session.Shows(Panels + "ContextMenu/Talk/Label: Talk"));
        session.Do("click " + Panels + "ContextMenu/Talk");
        // The Talk choice brings a second menu from the server that lists the topics.
        Assert.True(session.Shows(Panels + "ContextMenu/Weather/Label: Weather"));
        session.Do("click " + Panels + "ContextMenu/Weather");
        Assert.True(session.Shows("Villager: Rain by nightfall."));
        Assert.Contains("Gameplay.CustomContextMenuResponse", session.Server.Received);
    }

    [Fact]
    public void TheChestListsWhatTheServerPutInItAndItsCloseButtonClosesIt()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        OpenChest(session);
        Assert.Contains(Chest + "ListView/Items/0/Item/Name: Apple", session.Screen());
        session.Do("click " + Chest + "CloseButton");
        Assert.False(Open("Container2002"));
        // The close shows both in the panel manager and on the chest's ContainerObject.
        Assert.False(ClientObjectManager.Instance.GetObjectById(2002).GetComponent<ContainerObject>().IsOpen);
    }

    [Fact]
    public void TheChestsLootAllShowsItsTooltipItsHandleDragsItAndTheServerHearsEachClose()
    {
        using var session = new ClientSession();
        LocalPlayer player = session.EnterWorld();
        OpenChest(session);
        session.Do("move " + Chest + "OtherButtons/LootAllButton");
        Assert.True(session.Shows(TooltipText + "Loot All"));
        Transform window = GameObject.Find(Chest).transform;
        Vector3 before = window.localPosition;
        session.Do("move " + Chest + "ButtonBarHandle", "hold Mouse0", "move " + Chest + "ButtonBarHandle 100 -50", "wait 0.1", "release Mouse0");
        // Assert.Equal uses Vector3.Equals, which compares exactly. The drag must therefore move
        // the window by exactly the pointer offset, 100 and -50.
        Assert.Equal(before + new Vector3(100f, -50f, 0f), window.localPosition);
        session.Do("click " + Chest + "CloseButton");
        // The server's log line is the proof that the close message arrived.
        Assert.True(session.Until(() => log.Text.Contains("container 2002 closed by the client")));
        session.Do("key B");
        Assert.True(session.Until(() => Open("PlayerBackpack")));
        // Without this wait, the second B press would be undone by the retried open.
        LetTheOpenSettle(session);
        session.Do("key B");
        Assert.True(session.Until(() => log.Text.Contains("container " + player.GetEquippedObject("Backpack").ObjectId + " closed by the client")));
    }

    [Fact]
    public void LootAllMovesTheChestsContentsIntoTheBackpackWhichTheBKeyOpens()
    {
        using var session = new ClientSession();
        LocalPlayer player = session.EnterWorld();
        OpenChest(session);
        session.Do("click " + Chest + "OtherButtons/LootAllButton");
        // The server moves the three items and closes the emptied chest (Client.CloseContainer).
        Assert.True(session.Until(() => !Open("Container2002")));
        ulong backpack = player.GetEquippedObject("Backpack").ObjectId;
        // Only objects inside the backpack count: the chest's three items.
        Assert.True(session.Until(() => ClientObjectManager.Instance.GetObjectsInContainer(backpack).Cast<DynamicObject>().Count() == 3));
        session.Do("key B");
        // The backpack window sits under BottomRightAnchor, not TopLeftAnchor like the chest.
        Assert.True(session.Shows("/MapData/GameUI/BottomRightAnchor/ContainerWindow(PlayerBackpack)/ListView/Items/1/Item/Name: Gold Coins"));
        // A fresh BackpackToggleAction reports the window open, so this check does not rely on the
        // action that opened it.
        Assert.True(new BackpackToggleAction().IsWindowOpen);
        LetTheOpenSettle(session);
        session.Do("key B");
        Assert.True(session.Until(() => !Open("PlayerBackpack")));
    }

    [Fact]
    public void AnItemDraggedOutOfTheChestIsCarriedAndDropsIntoTheBackpacksList()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        OpenChest(session);
        session.Do("key B");
        string backpack = "/MapData/GameUI/BottomRightAnchor/ContainerWindow(PlayerBackpack)/ListView/";
        Assert.True(session.Until(() => GameObject.Find(backpack + "DropArea") != null));
        // Releasing over the drop area does not finish the move. The item stays carried.
        session.Do("move " + Chest + "ListView/Items/0/ItemButton", "hold Mouse0", "move " + backpack + "DropArea", "wait 0.1", "release Mouse0");
        // Id 2101 is the Apple, which was row 0 of the chest. Gold Coins then moves up to row 0.
        Assert.True(session.Until(() => ClientObjectManager.Instance.GetCarriedObject()?.ObjectId == 2101));
        Assert.True(session.Shows(Chest + "ListView/Items/0/Item/Name: Gold Coins"));
        // A second press and release at the same spot drops the carried item into the backpack.
        session.Do("hold Mouse0", "release Mouse0");
        Assert.True(session.Shows(backpack + "Items/0/Item/Name: Apple"));
        Assert.Null(ClientObjectManager.Instance.GetCarriedObject());
    }

    // Enters the world and opens the help report from the menu: the browser of its window.
    static Browser OpenHelpReport(ClientSession session)
    {
        session.EnterWorld();
        Menu(session, "Help Report");
        Assert.True(session.Until(() => Open("html_HelpReport")));
        // An HTML panel is named "html_" plus the page name.
        return FloatingPanelManager.Instance.GetPanel("html_HelpReport").GetComponent<Browser>();
    }

    [Fact]
    public void AScriptFromTheServerRunsInTheOpenHelpReportWindow()
    {
        using var session = new ClientSession();
        Browser page = OpenHelpReport(session);
        Chat(session, "/js fill('stuck')");
        Assert.True(session.Until(() => page.Scripts.Contains("fill('stuck')")));
    }

    [Fact]
    public void HelpReportOpensTheServersPageInAnHtmlWindowAndASecondRequestClosesIt()
    {
        using var session = new ClientSession();
        Browser page = OpenHelpReport(session);
        // The page comes from the server on the loopback address and the server's own port.
        Assert.Equal("http://127.0.0.1:" + session.Server.Port + "/helpreport", page.Url);
        // Asking for the same page again closes its window.
        Menu(session, "Help Report");
        Assert.True(session.Until(() => !Open("html_HelpReport")));
    }
}

using UnityEngine;
using Xunit;
using static WorldEventTests;

/// <summary>
/// The golem's models, the karma button, the menu bar's collapse and an item on the action bar, from the start. No
/// test may leave an error in the log.
/// </summary>
public class HudControlTests : ErrorFreeTests
{
    const string Hud = ClientSession.Hud;

    [Fact]
    public void TheGolemFallsIntoRubbleAndTheEndOfItsSpawnClipBringsTheLivingModelBack()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        Assert.True(session.Until(() => ClientObjectManager.Instance.GetDynamicObjectById(2016) != null));
        GameObject living = ClientObjectManager.Instance.GetDynamicObjectById(2016).transform.Find("Model/Living").gameObject;
        Chat(session, "/anim die 2016");
        Assert.True(session.Until(() => log.Text.Contains("Object2016-Golem: PickerBounds, Model, Model/Rubble(fallIntoPieces)")));
        Chat(session, "/anim spawn 2016");
        Assert.True(session.Until(() => log.Text.Contains("Model/Rubble(gatherIntoGolem)")));
        // Right after gatherIntoGolem starts, the living model is still hidden; it returns only
        // when the spawn clip ends.
        Assert.False(living.activeSelf);
        Assert.True(session.Until(() => living.activeSelf));
    }

    [Fact]
    public void TheKarmaButtonCyclesTheStateWhichTheServerKeepsAndShowsEachOptionsTooltip()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        session.Do("move " + Hud + "Minimap/KarmaButton/Peaceful", "wait 0.1");
        Assert.True(session.Shows("/MapData/GameUI/TooltipDefault/Text: Peaceful: you can't harm other players"));
        session.Do("click " + Hud + "Minimap/KarmaButton/Peaceful");
        Assert.True(session.Shows("Your karma is now Chaotic."));
        // Only the button for the current state exists, so after the click the Peaceful one is
        // gone.
        Assert.Null(GameObject.Find(Hud + "Minimap/KarmaButton/Peaceful"));
        session.Do("click " + Hud + "Minimap/KarmaButton/Chaotic");
        Assert.True(session.Shows("Your karma is now Peaceful."));
    }

    [Fact]
    public void TheKarmaStateChosenAtOneEntryShowsAtTheNext()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        session.Do("click " + Hud + "Minimap/KarmaButton/Peaceful");
        Assert.True(session.Shows("Your karma is now Chaotic."));
        // The server keeps the state, so a fresh entry shows Chaotic without any click.
        Assert.NotNull(session.EnterAgain());
        Assert.True(session.Shows(Hud + "Minimap/KarmaButton/Chaotic/Label: Chaotic"));
        Assert.Null(GameObject.Find(Hud + "Minimap/KarmaButton/Peaceful"));
    }

    [Fact]
    public void TheMenuBarCollapsesAndComesBackCollapsedAtTheNextEntry()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        session.Do("click " + Hud + "MenuBar/CollapseButton");
        Assert.True(session.Shows(Hud + "MenuBar: [bar at 348,0]"));
        Assert.NotNull(session.EnterAgain());
        Assert.True(session.Shows(Hud + "MenuBar: [bar at 348,0]"));
        session.Do("click " + Hud + "MenuBar/CollapseButton");
        Assert.True(session.Shows(Hud + "MenuBar: [bar at 0,0]"));
    }

    [Fact]
    public void AnItemCarriedOutOfTheChestOntoASlotShowsThereAndItsClickUsesIt()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        Chat(session, "/use 2002");
        string chest = "/MapData/GameUI/TopLeftAnchor/ContainerWindow(Container2002)/ListView/Items/";
        Assert.True(session.Shows(chest + "1/Item/Name: Gold Coins"));
        // The drag starts from the chest's first row, the apple; the second row is the gold coins
        // checked above.
        session.Do("wait 0.3", "move " + chest + "0/ItemButton", "hold Mouse0", "move " + Hud + "ActionPanel/Ability3", "wait 0.2", "release Mouse0");
        // The release over the slot leaves the apple carried; the press and release that follow
        // drop it there and empty the hand.
        Assert.True(session.Until(() => ClientObjectManager.Instance.GetCarriedObject() != null));
        session.Do("hold Mouse0", "release Mouse0");
        Assert.True(session.Shows(Hud + "ActionPanel/Ability3/Icon/IconText: Apple"));
        Assert.Null(ClientObjectManager.Instance.GetCarriedObject());
        session.Do("hold Mouse0", "release Mouse0");
        Assert.True(session.Shows("You use the Apple."));
    }
}

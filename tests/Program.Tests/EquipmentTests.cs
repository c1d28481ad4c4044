using UnityEngine;
using Xunit;

/// <summary>
/// Equipment from the paperdoll and the server's map markers, from the start.
/// </summary>
public class EquipmentTests : ErrorFreeTests
{
    const string Markers = ClientSession.Hud + "Minimap/Markers/";
    const string Panels = "/MapData/GameUI/TopLeftAnchor/";

    [Fact]
    public void TheHatDroppedOnThePaperdollIsWornAndDraggedOffItOntoTheBackpackIsTakenOff()
    {
        using var session = new ClientSession();
        LocalPlayer player = WorldEventTests.Enter(session);
        WorldEventTests.Chat(session, "/use 2002");
        session.Do("key C", "key B");
        string paperdoll = Panels + "DynamicWindow(Character1001)/Portrait1001/CharacterTexture";
        Assert.True(session.Shows(Panels + "ContainerWindow(Container2002)/ListView/Items/2/Item/Name: Hat"));
        Transform Worn(string root) => GameObject.Find(root)?.transform.Find("Model/Equipment2103/Brim");
        Assert.True(session.Until(() => GameObject.Find("PortraitScene1001") != null));
        session.Do("move " + Panels + "ContainerWindow(Container2002)/ListView/Items/2/ItemButton", "hold Mouse0", "move " + paperdoll, "wait 0.2", "release Mouse0");
        Assert.True(session.Until(() => Worn("PortraitScene1001") != null && Worn(player.name) != null));
        Assert.Equal(2103ul, player.GetEquippedObject("Head").ObjectId);
        WorldEventTests.Chat(session, "/effect Nope 2103");
        session.Do("move " + paperdoll, "hold Mouse0", "move " + paperdoll + " 10 0", "wait 0.2", "move /MapData/GameUI/BottomRightAnchor/ContainerWindow(PlayerBackpack)/ListView/DropArea",
            "wait 0.2", "release Mouse0", "hold Mouse0", "release Mouse0");
        Assert.True(session.Shows("ContainerWindow(PlayerBackpack)/ListView/Items/0/Item/Name: Hat"));
        Assert.Null(player.GetEquippedObject("Head"));
        Assert.True(Worn("PortraitScene1001") == null && Worn(player.name) == null);
    }

    [Fact]
    public void TheServersMarkersShowOnTheMinimapWithAnEdgeArrowAndTooltipAndInTheMapWindow()
    {
        using var session = new ClientSession();
        WorldEventTests.Enter(session);
        WorldEventTests.Chat(session, "/markers");
        Assert.True(session.Shows(Markers + "Icon1: [sprite Camp]"));
        session.Do("move " + Markers + "Icon2/Sprite", "wait 0.2");
        string screen = session.Screen();
        Assert.Contains(Markers + "Icon2/Sprite: [sprite MarkerArrow]", screen);
        Assert.DoesNotContain(Markers + "Icon0/Sprite", screen);
        Assert.Contains("/MapData/GameUI/TooltipDefault/Text: The old tower", screen);
        session.Do("key M");
        Assert.True(session.Shows("/DynamicWindow(MapWindow)/Map/DynamicIcon1: [sprite Camp]"));
        // A click 30 pixels right of the villager's marker (0,6) is 15 units east of it on the map.
        session.Do("move " + Panels + "DynamicWindow(MapWindow)/Map/Icon2 30 0", "hold Mouse0", "release Mouse0");
        Assert.True(session.Shows("MapWindow: MapClick Location=15,6"));
    }
}

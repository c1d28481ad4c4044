using Xunit;

/// <summary>
/// Equipment from the paperdoll and the server's map markers, from the start.
/// </summary>
public class EquipmentTests : ErrorFreeTests
{
    const string Markers = ClientSession.Hud + "Minimap/Markers/";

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
    }
}

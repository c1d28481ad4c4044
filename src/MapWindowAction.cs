/// <summary>
/// Toggles the map window by playing the button-click sound and then sending a "map" script command
/// to the game client. Whether the window counts as open comes from the floating panel manager's
/// "MapWindow" panel, and every instance compares equal to every other.
/// </summary>
public class MapWindowAction : ToggleAction {
	public override string Category {
		get {
			return "";
		}
		set {
		}
	}
	public override bool Equals(object obj) {
		return obj is MapWindowAction;
	}
	public override bool IsWindowOpen {
		get {
			FloatingPanelManager floatingPanelManager = FloatingPanelManager.Instance;
			// Reports the window as closed when no panel manager instance exists.
			return floatingPanelManager != null && floatingPanelManager.HasPanel("MapWindow");
		}
	}
	public override string Caption {
		get {
			return "Toggle Map Window";
		}
		set {
		}
	}
	public override string Label => "[0099FF]Map Window" + CheckShortcut() + "[-]";
	public override void Execute() {
		if (IsHoldable) {
			GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick();
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("map");
		}
	}
	public override bool IsHoldable => true;
	public override bool IsEnabled => true;
	public override string ActionName => "ToggleMapWindowAction";
}

/// <summary>
/// Sends a numbered script command to the game client when executed, with the number taken from
/// Index. Index also decides equality, and an optional custom caption replaces the number in the
/// displayed text.
/// </summary>
public class CustomAction : ToggleAction {
	public int Index;
	private string customCaption = "";
	public override bool IsWindowOpen => false;
	public override string Category {
		get {
			return "";
		}
		set {
		}
	}
	public override bool IsHoldable => true;
	public CustomAction(int index) {
		Index = index;
	}
	public override void Execute() {
		if (IsHoldable) {
			// The command is "customAction" joined directly to the index, so index 2 sends
			// "customAction2".
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("customAction" + Index);
		}
	}
	public override bool Equals(object obj) {
		return obj is CustomAction && ((CustomAction)obj).Index == Index;
	}
	public override string Caption {
		get {
			// An empty custom caption falls back to the index, so Index 3 shows "Use Custom Action
			// 3".
			if (customCaption == "") {
				return "Use Custom Action " + Index;
			}
			return "Use Custom Action " + customCaption;
		}
		set {
			customCaption = value;
		}
	}
	public override string Label {
		get {
			if (customCaption == "") {
				return "[0099FF]Use Custom Action " + Index + "[-]";
			}
			return "[0099FF]Use Custom Action " + customCaption + "[-]";
		}
	}
	public override bool IsEnabled => true;
}

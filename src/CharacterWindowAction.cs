/*
 * Toggles the character window: when a controller and player are present, Execute plays the click
 * sound and sends a script command to the game client, while IsWindowOpen checks the floating
 * panel manager for a panel keyed by the player's object id.
 */
using UnityEngine;

public class CharacterWindowAction : ToggleAction
{
	public override void Execute()
	{
		// Without a controller and player, Execute does nothing.
		if (IsHoldable)
		{
			GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick();
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("ToggleCharacterWindow", 0ul);
		}
	}
	public override bool IsHoldable => GameObjectSingleton<ApplicationController>.Instance && GameObjectSingleton<ApplicationController>.Instance.Player;
	public override string Category { get { return string.Empty; } set { } }
	public override string Caption { get { return "Toggle Character Window"; } set { } }
	public override string Label => "[0099FF]Character Window" + CheckShortcut() + "[-]";
	public override bool IsWindowOpen
	{
		get
		{
			FloatingPanelManager floatingPanelManager = FloatingPanelManager.Instance;
			LocalPlayer localPlayer = GameObjectSingleton<ApplicationController>.Instance != null ? GameObjectSingleton<ApplicationController>.Instance.Player : null;
			// A player with ObjectId 42 gives the key "Character42".
			return floatingPanelManager != null && localPlayer != null && floatingPanelManager.HasPanel("Character" + localPlayer.ObjectId);
		}
	}
	public override string ActionName => "ToggleCharacterWindowAction";
	public override bool IsEnabled => true;
	/// <summary>
	/// Every CharacterWindowAction counts as equal to any other.
	/// </summary>
	public override bool Equals(object obj) => obj is CharacterWindowAction;
}

/*
 * Menu action that toggles the allegiance window. Executing it plays the button-click sound and
 * sends the "allegiance" script command to the game client, while the open state is read from the
 * floating panel manager.
 */
using UnityEngine;

public class AllegianceWindowToggle : ToggleAction
{
	public override string Label => "[0099FF]Allegiance Window" + base.CheckShortcut() + "[-]";

	public override bool IsEnabled => true;

	public override string ActionName => "ToggleAllegianceWindowAction";

	public override bool IsHoldable => true;

	public override bool IsWindowOpen
	{
		get
		{
			FloatingPanelManager panelManager = FloatingPanelManager.Instance;
			// Casting to UnityEngine.Object uses Unity's null check, so a destroyed manager also
			// reads as closed.
			return (Object)panelManager != (Object)null && panelManager.HasPanel("Allegiance");
		}
	}

	public override string Caption
	{
		get
		{
			return "Toggle Allegiance Window";
		}
		set
		{
		}
	}

	public override string Category
	{
		get
		{
			return "";
		}
		set
		{
		}
	}

	public override void Execute()
	{
		if (IsHoldable)
		{
			GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick();
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("allegiance", 0ul);
		}
	}

	public override bool Equals(object obj)
	{
		return obj is AllegianceWindowToggle;
	}
}

/*
 * Opens and closes the player's equipped backpack container as a toggleable window action. Open
 * state and availability are both read from the equipped "Backpack" object, and Execute acts only
 * when IsHoldable is true.
 */
using UnityEngine;

public class BackpackToggleAction : ToggleAction
{
	public override bool IsEnabled => true;

	public override bool IsWindowOpen
	{
		get
		{
			// Both checks must pass before GetComponent is reached; with no player or no equipped
			// backpack, the window reports closed.
			if ((bool)GameObjectSingleton<ApplicationController>.Instance.Player && (bool)GameObjectSingleton<ApplicationController>.Instance.Player.GetEquippedObject("Backpack"))
			{
				return GameObjectSingleton<ApplicationController>.Instance.Player.GetEquippedObject("Backpack").GetComponent<ContainerObject>().IsOpen;
			}
			return false;
		}
	}

	/// <summary>
	/// CheckShortcut's text sits inside the bracketed markup, so it is shown with the label.
	/// </summary>
	public override string Label => "[0099FF]Backpack" + CheckShortcut() + "[-]";

	public override string Caption
	{
		get
		{
			return "Open Backpack";
		}
		// Assignments are discarded, so Caption always reads the fixed text.
		set
		{
		}
	}

	public override string ActionName => "ToggleBackpackAction";

	/// <summary>
	/// Unlike IsWindowOpen, this also checks the controller instance itself.
	/// </summary>
	public override bool IsHoldable => (bool)GameObjectSingleton<ApplicationController>.Instance && (bool)GameObjectSingleton<ApplicationController>.Instance.Player && (bool)GameObjectSingleton<ApplicationController>.Instance.Player.GetEquippedObject("Backpack");

	public override string Category
	{
		get
		{
			return "A";
		}
		set
		{
		}
	}

	public override void Execute()
	{
		if (IsHoldable)
		{
			ContainerObject component = GameObjectSingleton<ApplicationController>.Instance.Player.GetEquippedObject("Backpack").GetComponent<ContainerObject>();
			// The click sound plays for both opening and closing.
			GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick();
			if (component.IsOpen)
			{
				component.SetOpen(false);
				GameObjectSingleton<ApplicationController>.Instance.GameClient.SendCloseContainerMessage(component.OwnerObjectId);
			}
			else
			{
				// Opening asks the server to use the backpack instead of opening it locally, so
				// the open state comes back from the server; closing is done on the client and
				// told to the server.
				GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("use " + GameObjectSingleton<ApplicationController>.Instance.Player.GetEquippedObject("Backpack").ObjectId, 0uL);
			}
		}
	}

	/// <summary>
	/// Any two BackpackToggleAction instances compare equal, whatever their state.
	/// </summary>
	public override bool Equals(object other)
	{
		return other is BackpackToggleAction;
	}
}

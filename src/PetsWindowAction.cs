/*
 * Toggle action that, when executed, sends the "/pets" chat command through the application's game
 * client; it reports fixed caption and category text, is always enabled and holdable.
 */
using UnityEngine;

public class PetsWindowAction : ToggleAction
{
	public override void Execute()
	{
		GameObjectSingleton<ApplicationController>.Instance.GameClient.SendChat("/pets");
	}

	public override System.String Label
	{
		get
		{
			// The shortcut text from CheckShortcut is inserted before the closing bracket tag, so
			// it shares the title's styling.
			return "[0099FF]Pets Window" + CheckShortcut() + "[-]\nShow a list of your given pets/minions.";
		}
	}

	public override System.String Caption
	{
		get
		{
			return "Pets Window";
		}
		// Assignments are ignored, so the caption stays fixed.
		set
		{
		}
	}

	public override System.Boolean IsHoldable
	{
		get
		{
			return true;
		}
	}

	public override System.String Category
	{
		get
		{
			return "Feral Rage";
		}
		set
		{
		}
	}

	/// <summary>
	/// Equality depends only on type, so every instance of this action equals every other.
	/// </summary>
	public override System.Boolean Equals(System.Object other)
	{
		return other is PetsWindowAction;
	}

	public override System.Boolean IsEnabled
	{
		get
		{
			return true;
		}
	}

	public PetsWindowAction()
	{
	}
}

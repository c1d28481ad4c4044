/*
 * Menu action for the seasons window. Executing it plays the button-click sound and sends the
 * "challenge" script command, matching its challenge-named action name.
 */
using UnityEngine;

public class SeasonsWindowToggle : ToggleAction
{
	public override string Label => "[0099FF]Seasons Window" + base.CheckShortcut() + "[-]";

	public override bool IsEnabled => true;

	public override string ActionName => "ToggleChallengeWindowAction";

	public override bool IsHoldable => true;

	/// <summary>
	/// This window always reports closed, because no panel is checked for it.
	/// </summary>
	public override bool IsWindowOpen => false;

	public override string Caption
	{
		get
		{
			return "Toggle Seasons Window";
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
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("challenge", 0ul);
		}
	}

	/// <summary>
	/// Equality depends on type alone, so any two instances compare equal.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj is SeasonsWindowToggle;
	}
}

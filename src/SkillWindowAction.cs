/*
 * Toggles the skill window by playing the click sound and sending a toggle script command to the
 * game client, not by opening a panel locally; the window counts as open when the floating panel
 * manager holds a panel under that key.
 */
using UnityEngine;

public class SkillWindowAction : ToggleAction
{
	public SkillWindowAction()
	{
	}

	public override string ActionName
	{
		get
		{
			return "ToggleSkillWindowAction";
		}
	}

	public override string Caption
	{
		get
		{
			return "Toggle Skill Window";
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

	public override string Label
	{
		get
		{
			return "[0099FF]Skill Window" + CheckShortcut() + "[-]";
		}
	}

	public override bool IsEnabled
	{
		get
		{
			return true;
		}
	}

	public override bool IsHoldable
	{
		get
		{
			return true;
		}
	}

	public override bool IsWindowOpen
	{
		get
		{
			FloatingPanelManager manager = FloatingPanelManager.Instance;
			// With no manager instance, the window reads as closed rather than throwing.
			return manager != null && manager.HasPanel("SkillWindow");
		}
	}

	public override void Execute()
	{
		// IsHoldable is always true here, so this branch always runs.
		if (IsHoldable)
		{
			GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick();
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("toggleskillwindow", 0ul);
		}
	}

	public override bool Equals(object other)
	{
		// Equality is by type alone, so any two instances compare equal.
		return other is SkillWindowAction;
	}
}

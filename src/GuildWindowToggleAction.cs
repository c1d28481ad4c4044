/*
 * A toggle action for the guild window that mirrors the friend action. Its open state comes from a
 * GuildWindow panel in the floating panel manager. Executing it plays the click sound and sends
 * the guild script command with a zero argument.
 */
using UnityEngine;

public class GuildWindowToggleAction : ToggleAction
{
	public override string Caption
	{
		get
		{
			return "Toggle Guild Window";
		}
		set
		{
		}
	}

	public override bool IsEnabled
	{
		get
		{
			return true;
		}
	}

	public override string Label
	{
		get
		{
			// The opening hex colour tag is closed by the trailing [-].
			return "[0099FF]Guild Window" + this.CheckShortcut() + "[-]";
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
			FloatingPanelManager instance = FloatingPanelManager.Instance;
			return instance != null && instance.HasPanel("GuildWindow");
		}
	}

	public override string ActionName
	{
		get
		{
			return "ToggleGuildWindowAction";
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
		if (!this.IsHoldable)
		{
			return;
		}
		GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick();
		GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("guild", 0UL);
	}

	public override bool Equals(object other)
	{
		// All guild toggle actions compare equal, since this type holds no state.
		return other is GuildWindowToggleAction;
	}
}

/*
 * A toggle action for the friend window that is always enabled. It shows a coloured label with the
 * shortcut text appended and reports the window as open when the floating panel manager holds a
 * panel named FriendWindow. Executing it plays the click sound and then sends the friend script
 * command.
 */
using UnityEngine;

public class FriendWindowToggleAction : ToggleAction
{
	public override string Caption
	{
		get
		{
			return "Toggle Friend Window";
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
			return "[0099FF]Friend Window " + this.CheckShortcut() + "[-]";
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
			// With no panel manager this yields false rather than throwing.
			return instance != null && instance.HasPanel("FriendWindow");
		}
	}

	public override string ActionName
	{
		get
		{
			return "ToggleFriendWindowAction";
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
		// IsHoldable is always true here, so this guard never stops execution.
		if (!this.IsHoldable)
		{
			return;
		}
		GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick();
		GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("friend", 0UL);
	}

	public override bool Equals(object other)
	{
		// Any instance of this type counts as equal, whatever its field values.
		return other is FriendWindowToggleAction;
	}

	public string LabelPrefix = "[0099FF]Friend Window  ";
}

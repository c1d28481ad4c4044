/*
 * A holdable, always-enabled action that opens the chat window prefilled with "/r " so the player
 * can reply to their last private message; caption and category are fixed.
 */
using UnityEngine;

public class ReplyCommand : ToggleAction
{
	public override string Label => "[0099FF]Reply to Message" + CheckShortcut() + "[-]\nReply to the last person to private message you.";

	public override bool IsHoldable => true;

	/// <summary>
	/// Equality is by type only, so any two ReplyCommand instances compare equal.
	/// </summary>
	public override bool Equals(object other)
	{
		return other is ReplyCommand;
	}

	public override string Caption
	{
		get{
			return "Reply to Message";
		}
		set{
		}
	}

	public override void Execute()
	{
		GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.EnterChat("/r ");
	}

	public override bool IsEnabled => true;

	public override string Category
	{
		get{
			return "taunt";
		}
		set{
		}
	}
}

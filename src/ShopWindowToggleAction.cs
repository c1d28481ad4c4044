/*
 * A toggle action for the in-game store. Unlike the friend and guild actions, its open state is
 * read from the store panel's GameObject instead of the floating panel manager. Executing it plays
 * the click sound and sends the OpenStore script command.
 */
using UnityEngine;

public class ShopWindowToggleAction : ToggleAction
{
	public override string Caption
	{
		get
		{
			return "Toggle Shop Window";
		}
		set
		{
		}
	}

	public override string Label
	{
		get
		{
			return "[0099FF]Shop Window" + this.CheckShortcut() + "[-]";
		}
	}

	public override bool IsEnabled
	{
		get
		{
			return true;
		}
	}

	public override string ActionName
	{
		get
		{
			return "ToggleShopWindowAction";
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
			bool result;
			// This reads activeSelf, the object's own flag, so the result stays true even when a
			// parent object is inactive.
			if (GameObjectSingleton<ApplicationController>.Instance.GameUI.InGameStorePanel.gameObject.activeSelf)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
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
		// No panel is shown here directly; the store is requested only through the script command.
		GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("OpenStore", 0UL);
	}

	public override bool Equals(object other)
	{
		return other is ShopWindowToggleAction;
	}
}

/*
 * A toggle action that, for any character class other than "Mortal", sets the mobile camera focus
 * back to the application's player when executed.
 */
using UnityEngine;

public class PlayerFocusReset : ToggleAction
{
	public PlayerFocusReset()
		: base()
	{
	}

	public override string Caption
	{
		get
		{
			return "Reset Player Focus";
		}
		set
		{
		}
	}

	public override string Label
	{
		get
		{
			return "";
		}
	}

	public override bool IsHoldable
	{
		get
		{
			return GameObjectSingleton<ApplicationController>.Instance.CharacterClass != "Mortal";
		}
	}

	public override bool IsEnabled
	{
		get
		{
			return true;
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

	public override bool Equals(object other)
	{
		return other is PlayerFocusReset;
	}

	public override void Execute()
	{
		bool isHoldable = IsHoldable;
		
		// The return ends the loop after one assignment, so this behaves like an if on IsHoldable.
		while (isHoldable)
		{
			MobileInstance.CameraFocus = GameObjectSingleton<ApplicationController>.Instance.Player;
			
			return;
		}
	}
}

/*
 * Menu action that flips the current player between walking and running, offered only when the
 * application controller and its player both exist.
 */
using UnityEngine;

public class ToggleWalkRunAction : ToggleAction
{
	public override string Category
	{
		get => "";
		set { }
	}


	public override bool IsEnabled => true;

	public override bool IsHoldable
	{
		get
		{
			if ((Object)GameObjectSingleton<ApplicationController>.Instance != (Object)null)
			{
				return (Object)GameObjectSingleton<ApplicationController>.Instance.Player != (Object)null;
			}
			return false;
		}
	}

	public override string ActionName => "ToggleWalkRunAction";

	public override string Caption
	{
		get => "Toggle Walk/Run";
		set { }
	}


	public override string Label => "[0099FF]Toggle Walk/Run" + CheckShortcut() + "[-]";

	public override void Execute()
	{
		// The IsHoldable check keeps the Player dereference from failing when either is missing;
		// the call then does nothing.
		if (IsHoldable)
		{
			GameObjectSingleton<ApplicationController>.Instance.Player.IsRunning = !GameObjectSingleton<ApplicationController>.Instance.Player.IsRunning;
		}
	}

	public override bool Equals(object obj)
	{
		// Equality depends only on type, so any two instances compare equal.
		return obj is ToggleWalkRunAction;
	}
}

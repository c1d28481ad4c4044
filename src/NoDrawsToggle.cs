/*
 * A toggle action that flips the client object manager's no-draws display when executed, gated by
 * IsHoldable, which is false for the "Mortal" and "Immortal" character classes.
 */
using UnityEngine;

public class NoDrawsToggle : ToggleAction
{
	public NoDrawsToggle()
		: base()
	{
	}

	public override string Caption
	{
		get
		{
			return "Toggle Show No Draws";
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
			bool result;
			// For example, "Immortal" passes this first test but fails the second, so the result
			// is false.
			if (GameObjectSingleton<ApplicationController>.Instance.CharacterClass != "Mortal")
			{
				result = GameObjectSingleton<ApplicationController>.Instance.CharacterClass != "Immortal";
			}
			else
			{
				result = false;
			}
			return result;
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
		return other is NoDrawsToggle;
	}

	public override void Execute()
	{
		bool isHoldable = IsHoldable;
		
		// The toggle runs at most once per Execute because the body returns.
		while (isHoldable)
		{
			ClientObjectManager.Instance.ToggleNoDraws();
			
			return;
		}
	}
}

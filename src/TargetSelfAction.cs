/*
 * Targets the player itself through InputController when executed, guarded by IsHoldable, which
 * only needs both controllers to exist.
 */
using UnityEngine;
public class TargetSelfAction : ToggleAction
{
	public override bool Equals(object obj)
	{
		return obj is TargetSelfAction;
	}

	public override string Caption
	{
		get
		{
			return "Target Self";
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
			return "[33CC33]Target Self" + CheckShortcut() + "[-]\nTargets self for the current action.";
		}
	}

	public override string Category
	{
		get
		{
			return "target_self";
		}
		set
		{
		}
	}

	public override bool IsHoldable
	{
		get
		{
			if ((bool)GameObjectSingleton<ApplicationController>.Instance)
			{
				// The InputController reference converts to bool through Unity object truthiness,
				// so this is true only if it exists and is not destroyed.
				return InputController.Instance;
			}
			return false;
		}
	}

	public override string ActionName
	{
		get
		{
			return "TargetSelfAction";
		}
	}

	public override void Execute()
	{
		if (IsHoldable)
		{
			InputController.Instance.TargetSelf();
		}
	}
}

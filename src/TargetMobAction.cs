/*
 * Targets a nearby mob by its stored index when executed, but only while IsHoldable holds: both
 * controllers exist, mobs are nearby and the pending target request is one of four kinds.
 */
using UnityEngine;
public class TargetMobAction : ToggleAction
{
	private int index;

	public override bool Equals(object obj)
	{
		// Any two instances count as equal whatever their index.
		return obj is TargetMobAction;
	}

	public TargetMobAction(int index)
	{
		this.index = index;
	}

	public override void Execute()
	{
		if (IsHoldable)
		{
			InputController.Instance.TargetNearby(index);
		}
	}

	public override bool IsHoldable
	{
		get
		{
			// The bool casts use Unity object truthiness, so a missing or destroyed controller
			// yields false before any of its members is read.
			if ((bool)GameObjectSingleton<ApplicationController>.Instance && (bool)InputController.Instance && InputController.Instance.HasNearbyMobs())
			{
				return InputController.Instance.TargetRequestType == InputController.TargetRequestType2.ServerAnyObj || InputController.Instance.TargetRequestType == InputController.TargetRequestType2.ServerDynObj || InputController.Instance.TargetRequestType == InputController.TargetRequestType2.ServerLoc || InputController.Instance.TargetRequestType == InputController.TargetRequestType2.Attack;
			}
			return false;
		}
	}

	public override bool IsEnabled
	{
		get
		{
			return true;
		}
	}

	public override string Caption
	{
		get
		{
			return "Target Mob";
		}
		set
		{
		}
	}

	public override string Label
	{
		get
		{
			return "[0099FF]Target Last" + CheckShortcut() + "[-]\nTarget hotkey for a nearby mobile.";
		}
	}

	public override string Category
	{
		get
		{
			return "blank";
		}
		set
		{
		}
	}
}

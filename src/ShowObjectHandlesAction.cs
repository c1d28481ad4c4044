/*
 * Adds one handle category to the shared ObjectHandleManager filter on KeyDown and removes it in
 * Execute. Both steps do nothing when no manager instance exists.
 */
using UnityEngine;

public class ShowObjectHandlesAction : ToggleAction
{
	public ObjectHandleManager.ObjectHandleFilter HandleFlag;

	public override string ActionName => "ShowObjectHandlesActionObjects";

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

	public override bool IsEnabled => true;

	public override bool IsHoldable => true;

	public override string Caption
	{
		get
		{
			return "Show Object Handles For " + HandleFlag;
		}
		set
		{
		}
	}

	public ShowObjectHandlesAction(ObjectHandleManager.ObjectHandleFilter handleFlag)
	{
		HandleFlag = handleFlag;
	}

	public override string Label
	{
		get
		{
			return string.Concat("[0099FF]Show Object Handles For " + HandleFlag, CheckShortcut(), "[-]\nCreates handles on screen to make it easier to select objects.");
		}
	}

	public override void KeyDown()
	{
		if (ObjectHandleManager.Instance != null)
		{
			// OR sets only this action's bits and leaves other enabled categories untouched.
			ObjectHandleManager.Instance.Filter |= HandleFlag;
		}
	}

	public override void Execute()
	{
		if (ObjectHandleManager.Instance != null)
		{
			// AND with the complement clears just these bits and keeps other categories on.
			ObjectHandleManager.Instance.Filter &= ~HandleFlag;
		}
	}

	public override bool Equals(object obj)
	{
		// Compares type only, so actions with different HandleFlag values count as equal.
		return obj is ShowObjectHandlesAction;
	}
}

/*
 * A toggle action that asks the input controller to cycle camera focus when executed, but only
 * while the application's character class is not "Mortal", which is also what IsHoldable reports.
 */
using UnityEngine;

public class CameraFocusCycler : ToggleAction
{
	public CameraFocusCycler()
		: base()
	{
	}

	public override string Caption
	{
		get
		{
			return "Cycle Camera Focus";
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
		return other is CameraFocusCycler;
	}

	public override void Execute()
	{
		bool isHoldable = IsHoldable;
		
		// The body returns after one call, so this loop acts as a single guarded call.
		while (isHoldable)
		{
			InputController.Instance.CycleCameraFocus();
			
			return;
		}
	}
}

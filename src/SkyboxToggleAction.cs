using System;
public class SkyboxToggleAction:ToggleAction
{
	public override void Execute()
	{
		// Execute does nothing unless IsHoldable, so the skybox cannot be toggled while the
		// character class is "Mortal".
		if(!IsHoldable) return;
		// The casts to UnityEngine.Object use Unity's equality, which also treats a destroyed
		// DayNightCycle as null.
		if((UnityEngine.Object)DayNightCycle.Instance!=(UnityEngine.Object)null)DayNightCycle.Instance.ToggleSkybox();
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
			return "Toggle Skybox";
		}
		set
		{
		}
	}
	public override bool IsHoldable
	{
		get
		{
			return GameObjectSingleton<ApplicationController>.Instance.CharacterClass!="Mortal";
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
	public override string Label
	{
		get
		{
			return "";
		}
	}
	/// <summary>
	/// Any two instances count as equal.
	/// </summary>
	public override bool Equals(object other)
	{
		return other is SkyboxToggleAction;
	}
}

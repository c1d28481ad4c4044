/*
 * Rotates a static health-bar display mode through Active, All and None on each run and reports
 * the new mode name in chat; the mode is kept only in memory and is not saved to preferences.
 */
using System;

public class ToggleHealthBarsAction : ToggleAction
{
	public override string Label
	{
		get
		{
			return string.Empty;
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
			return string.Empty;
		}
		set
		{
		}
	}

	public override string ActionName
	{
		get
		{
			return "ToggleHealthBars";
		}
	}

	public override string Caption
	{
		get
		{
			return "Toggle Health Bars";
		}
		set
		{
		}
	}

	public override bool IsHoldable
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Shared by all instances; it starts as Active, the enum's zero value.
	/// </summary>
	public static ToggleHealthBarsAction.HealthBarDisplay CurrentMode;

	public override void Execute()
	{
		if (this.IsHoldable)
		{
			// Modulo 3 wraps None (2) back to Active (0).
			ToggleHealthBarsAction.CurrentMode = (ToggleHealthBarsAction.HealthBarDisplay)((int)(ToggleHealthBarsAction.CurrentMode + 1) % 3);
			GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.SystemMessage("Health Bars: " + Enum.GetName(typeof(ToggleHealthBarsAction.HealthBarDisplay), ToggleHealthBarsAction.CurrentMode), null);
			return;
		}
	}

	public override bool Equals(object obj)
	{
		return obj is ToggleHealthBarsAction;
	}

	public enum HealthBarDisplay
	{
		Active,
		All,
		None
	}
}

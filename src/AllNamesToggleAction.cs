/*
 * Flips the global overhead-name visibility flag on each run, saves the new value to player
 * preferences and reports it in the chat window as a system message.
 */
using UnityEngine;

public class AllNamesToggleAction : ToggleAction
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
			return "ToggleAllNamesAction";
		}
	}

	public override string Caption
	{
		get
		{
			return "Toggle Overhead Names";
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

	public override void Execute()
	{
		if (this.IsHoldable)
		{
			OverheadPanel.AllNames = !OverheadPanel.AllNames;
			// Stored as 1 for on and 0 for off under the "AllNames" key, so the setting survives
			// restarts.
			PlayerPrefs.SetInt("AllNames", OverheadPanel.AllNames ? 1 : 0);
			GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.SystemMessage("All Names: " + (OverheadPanel.AllNames ? "On" : "Off"), null);
			return;
		}
	}

	public override bool Equals(object obj)
	{
		return obj is AllNamesToggleAction;
	}
}

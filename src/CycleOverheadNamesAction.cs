/*
 * Steps the overhead-name display option to a new value each time it runs, stores that value in
 * player preferences and shows the option text from OverheadPanel in chat.
 */
using UnityEngine;

public class CycleOverheadNamesAction : ToggleAction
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
			return "CycleOverheadNamesOptions";
		}
	}

	public override string Caption
	{
		get
		{
			return "Cycle Overhead Names Options";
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
			// The modulo and the added 1 keep the result between 1 and 7, so 0 is never chosen;
			// for example 6 becomes (7 % 7) + 1 = 1.
			OverheadPanel.ShowNamesOptions = (OverheadPanel.NameDisplayOptions)((int)(OverheadPanel.ShowNamesOptions + 1) % 7 + 1);
			PlayerPrefs.SetInt("ShowNamesOptions", (int)OverheadPanel.ShowNamesOptions);
			GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.SystemMessage(OverheadPanel.GetOptionsString(), null);
			return;
		}
	}

	public override bool Equals(object obj)
	{
		return obj is CycleOverheadNamesAction;
	}
}

/*
 * Advances the hotbar page shared by all HotbarSlot instances, and is always enabled and holdable.
 */
using UnityEngine;


public class PageUpAction: ToggleAction
{
	public PageUpAction()
	{
	}

	public override string Caption
	{
		get
		{
			return "Hotbar Page Up";
		}
		set
		{
		}
	}

	public override string Label
	{
		get
		{
			return "Go to next hotbar page.";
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

	public override bool IsEnabled
	{
		get
		{
			return true;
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
		// Wraps around at PageSize, so page 4 with PageSize 5 goes to (4+1)%5 = 0.
		HotbarSlot.CurrentPage = (HotbarSlot.CurrentPage + 1) % HotbarSlot.PageSize;
	}

	public override bool Equals(object obj)
	{
		// Any two PageUpAction instances compare equal.
		return obj is PageUpAction;
	}
}

/*
 * Presents one hotbar slot as a toggle action whose text, flags and behavior come from whatever
 * item the local player holds in that slot on the current page. Every property reads CurrentAction
 * again on each call, so changing the page or the player's hotbar shows up at once. When there is
 * no player or no item, each property falls back to a neutral default. Execute either runs the
 * item or, while hotbar switching is on, uses the slot to choose a page.
 */
using UnityEngine;


public class HotbarSlot: ToggleAction
{
	/// <summary>
	/// Both fields are static, so one page number is shared by every slot and by PageUpAction;
	/// PageSize is the modulus that keeps page numbers in 0..PageSize-1.
	/// </summary>
	public static int PageSize = 5;
	public static int CurrentPage = 0;

	public int SlotIndex;

	public HotbarSlot(int slotIndex)
	{
		SlotIndex = slotIndex;
	}

	public ItemDefinition CurrentAction
	{
		get
		{
			LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;
			if (player == null)
			{
				return null;
			}
			// Pages sit 10 entries apart in HotbarActions, so page 1, slot 3 reads index 13.
			return player.HotbarActions[CurrentPage * 10 + SlotIndex];
		}
	}

	public override string ActionName
	{
		get
		{
			return "HotbarItemAction" + SlotIndex.ToString();
		}
	}

	public override string Caption
	{
		get
		{
			ItemDefinition action = CurrentAction;
			if (action == null)
			{
				// The default caption uses a one-based number, so slot 0 reads "Use Hotbar Slot
				// 1".
				return "Use Hotbar Slot " + (SlotIndex + 1);
			}
			return action.Caption;
		}
		set
		{
		}
	}

	public override string Label
	{
		get
		{
			ItemDefinition action = CurrentAction;
			if (action == null)
			{
				return "";
			}
			return action.Label;
		}
	}

	public override string Category
	{
		get
		{
			ItemDefinition action = CurrentAction;
			if (action == null)
			{
				return "";
			}
			return action.Category;
		}
		set
		{
		}
	}

	public override string Parameter
	{
		get
		{
			ItemDefinition action = CurrentAction;
			if (action == null)
			{
				return "";
			}
			return action.Parameter;
		}
	}

	public override bool IsEnabled
	{
		get
		{
			ItemDefinition action = CurrentAction;
			return action != null && action.IsEnabled;
		}
	}

	public override bool IsHoldable
	{
		get
		{
			ItemDefinition action = CurrentAction;
			if (action == null)
			{
				return false;
			}
			return action.IsHoldable;
		}
	}

	public override uint Priority
	{
		get
		{
			ItemDefinition action = CurrentAction;
			if (action == null)
			{
				return 0u;
			}
			return action.Priority;
		}
	}

	public override int Order
	{
		get
		{
			ItemDefinition action = CurrentAction;
			if (action == null)
			{
				return 0;
			}
			return action.Order;
		}
	}

	public override uint FrameDelay
	{
		get
		{
			ItemDefinition action = CurrentAction;
			if (action == null)
			{
				return 0u;
			}
			return action.FrameDelay;
		}
	}

	public override Color HighlightColor
	{
		get
		{
			ItemDefinition action = CurrentAction;
			if (action == null)
			{
				return Color.white;
			}
			return action.HighlightColor;
		}
	}

	public override void Execute()
	{
		ItemDefinition action = CurrentAction;
		if (!InputController.Instance.SwitchHotbarEnabled)
		{
			if (action != null)
			{
				action.Execute();
			}
		}
		else
		{
			// In switch mode the slot selects a page instead of running its item: slot 7 with
			// PageSize 5 selects page 2.
			CurrentPage = SlotIndex % PageSize;
		}
	}

	/// <summary>
	/// Slots compare equal when their SlotIndex matches, whatever the current page.
	/// </summary>
	public override bool Equals(object obj)
	{
		HotbarSlot other = obj as HotbarSlot;
		if (other == null)
		{
			return false;
		}
		return other.SlotIndex == SlotIndex;
	}
}

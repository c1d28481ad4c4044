/*
 * Represents an item entry as a toggle action: display text, ordering values and highlight colour
 * fall back to blank, zero or white when IsEnabled is false. A list of stat requirements is
 * checked against the local player, both to colour the Label text and to decide IsHoldable.
 * Execute sends the stored script command through the game client only while IsHoldable holds.
 * Cooldowns are kept in milliseconds and only count down when RemainingCooldown is read. Create
 * picks a subclass from a type string, and equality uses the category and key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class ItemDefinition : ToggleAction
{
	protected string CategoryValue;
	protected string KeyValue = "";
	protected string TitleValue;
	protected string NotesValue;
	protected string LabelValue;
	protected string HintValue;
	protected uint CostValue;
	protected int LevelValue;
	protected uint QuantityValue;
	protected Color TextColorValue = Color.white;
	protected bool RequirementCheckEnabledValue;
	protected bool IsEquippedValue;
	protected bool IsLockedValue;
	protected ulong ScriptArgumentValue;
	protected string ScriptCommandValue;
	public float RemainingMilliseconds;
	public int CooldownTotal;
	public float LastUpdateTime;

	/// <summary>
	/// An empty list counts as all requirements met in IsHoldable.
	/// </summary>
	private List<Requirement> requirements = new List<Requirement>();

	public class Requirement
	{
		public string StatName;
		public double MinimumValue;

		public bool FulfillsRequirement()
		{
			// With no player, every requirement counts as unmet.
			LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;

			if (player == null)
			{
				return false;
			}

			// Inclusive: a stat of 10 meets a minimum of 10.
			return player.GetStatByName(StatName) >= MinimumValue;
		}
	}

	public string Category2
	{
		get { return CategoryValue; }
		set { CategoryValue = value; }
	}
	public string Key
	{
		get { return KeyValue; }
		set { KeyValue = value; }
	}
	public override string Caption
	{
		get { return TitleValue; }
		set { TitleValue = value; }
	}
	public string Notes
	{
		set { NotesValue = value; }
	}
	public override string Label
	{
		get
		{
			// Each requirement becomes one line; unmet ones are wrapped in [FF0000]…[-] colour
			// tags. Notes follow, under a blue caption header.
			string text = "";

			foreach (Requirement requirement in requirements)
			{
				string line = "Required " + requirement.StatName + ": " + requirement.MinimumValue;

				string formatted = requirement.FulfillsRequirement() ? line : "[FF0000]" + line + "[-]";
				text += formatted + "\n";
			}

			text += NotesValue;

			// The whole text is discarded when IsEnabled is false.
			return IsEnabled ? "[0099FF]" + Caption + "[-]\n" + text : "";
		}
	}
	public override string Category
	{
		get { return IsEnabled ? LabelValue : "blank"; }
		set { LabelValue = value; }
	}
	public override string Parameter
	{
		get { return IsEnabled ? HintValue : ""; }
		set { HintValue = value; }
	}
	public override uint Priority
	{
		get { return IsEnabled ? CostValue : 0; }
		set { CostValue = value; }
	}
	public override int Order
	{
		get { return IsEnabled ? LevelValue : 0; }
		set { LevelValue = value; }
	}
	public override uint FrameDelay
	{
		get { return IsEnabled ? QuantityValue : 0; }
		set { QuantityValue = value; }
	}
	public override Color HighlightColor
	{
		get { return IsEnabled ? TextColorValue : Color.white; }
		set { TextColorValue = value; }
	}
	public bool RequirementCheckEnabled
	{
		set { RequirementCheckEnabledValue = value; }
	}

	public bool IsEquipped
	{
		get { return IsEquippedValue; }
		set { IsEquippedValue = value; }
	}
	public bool IsLocked
	{
		get { return IsLockedValue; }
		set { IsLockedValue = value; }
	}
	public ulong ScriptArgument
	{
		set { ScriptArgumentValue = value; }
	}
	public string ScriptCommand
	{
		get { return ScriptCommandValue; }
		set { ScriptCommandValue = value; }
	}
	public int RemainingCooldown
	{
		// Reading this changes state. Time since LastUpdateTime is taken off and the clock is
		// reset. For example, 3000 set at Time.time 10 s gives last 10000; a read at 11.5 s gives
		// 3000 − 1500 = 1500 and last 11500.
		get
		{
			if (RemainingMilliseconds <= 0)
			{
				return 0;
			}

			float now = Time.time * 1000.0f;
			// Clamped so the value never goes below zero.
			RemainingMilliseconds = Mathf.Max(0, RemainingMilliseconds - (now - LastUpdateTime));
			LastUpdateTime = now;

			return (int)RemainingMilliseconds;
		}
		set
		{
			// Stores the full duration in CooldownTotal and starts the clock from now.
			RemainingMilliseconds = value;
			LastUpdateTime = Time.time * 1000.0f;
			CooldownTotal = value;
		}
	}
	public bool IsCoolingDown
	{
		get
		{
			return RemainingCooldown > 0;
		}
	}
	public int Count
	{
		get { return CooldownTotal; }
		set { CooldownTotal = value; }
	}
	public override void Execute()
	{
		// Skipped for a null or empty command, or when IsHoldable is false.
		if (IsHoldable && ScriptCommandValue != null && ScriptCommandValue != "")
		{
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand(ScriptCommandValue,
				ScriptArgumentValue);
		}
	}
	public void ClearRequirements()
	{
		requirements.Clear();
	}
	public void AddRequirement(string statName, double minimumValue)
	{
		requirements.Add(new Requirement()
		{
			StatName = statName,
				MinimumValue = minimumValue
		});
	}
	public static ItemDefinition Create(string type)
	{
		// "Object" and "Equipment" map to the same subclass; any other string gives a plain
		// ItemDefinition.
		switch (type)
		{
			case "Object":
			case "Equipment":
				return new ObjectInteractionInfo();
			case "Resource":
				return new BackpackTargetItem();
			case "EquipSlot":
				return new EquipmentTooltipProvider();
		}

		return new ItemDefinition();
	}
	public override bool Equals(object obj)
	{
		ItemDefinition other = obj as ItemDefinition;

		if (other == null)
		{
			return false;
		}

		// Two items are equal when their category and key match, whatever their other fields hold.
		return other.Category2 == CategoryValue && other.Key == KeyValue;
	}
	public override int GetHashCode()
	{
		// Hashes only when a category is set; otherwise every item hashes to 0.
		if (CategoryValue != null)
		{
			return CategoryValue.GetHashCode() ^ KeyValue.GetHashCode();
		}

		return 0;
	}

	public override bool IsHoldable
	{
		get
		{
			// Holdable only when requirement checking is on and input isn't blocked. Then every
			// requirement must pass.
			if (IsEnabled && RequirementCheckEnabledValue && !IsInputBlocked)
			{
				return !requirements.Any(requirement => !requirement.FulfillsRequirement());
			}

			return false;
		}
	}

	public override bool IsEnabled
	{
		// Always true here, so the disabled fallbacks in the getters apply only if a subclass
		// overrides this.
		get { return true; }
	}
}

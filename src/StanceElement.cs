/*
 * Shows one combat stance as a hoverable, clickable element. The GameObject's name is the key into
 * both dictionaries: it picks the tooltip text shown on hover and the word sent to the server in a
 * "stance" script command. IsActive switches which of two child objects is visible. ActivateStance
 * does not set IsActive itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class StanceElement : MonoBehaviour
{
	public GameObject ActiveElement;
	public GameObject InactiveElement;

	/// <summary>
	/// Keys must match the GameObject name exactly, or the indexer throws KeyNotFoundException on
	/// hover.
	/// </summary>
	public static Dictionary<string, string> TooltipStrs = new Dictionary<string, string>() 
	{{"AggressiveStance", 
		"[0099FF]Aggressive Stance[-]\nIncreases attack rate and critical strike chance while reducing defensive capabilities.\nIncreased Attack Rate: 10%\nDecreased Block Chance: 30%\nIncrease Crit Chance: 20%\nDecreasedParryChance: 50%\nDecreased Dodge Chance: 40%\n"},
	{"PassiveStance",
		"[0099FF]Passive Stance[-]\nDefensive and offensive capabilities are balanced."},
	{"DefensiveStance",
		"[0099FF]Defensive Stance[-]\nIncreases defensive capabilities while reducing attack rate and increasing the chance of receiving a critical hit.\nDecreased Attack Rate: 30%\nIncreased Block Duration: 20%\nIncreased ParryChance: 30%\nIncreased Dodge Chance: 20%\nIncreased Vulnerable Duration: 50%\n"}};
	/// <summary>
	/// The value is appended after "stance ", so a DefensiveStance object sends "stance defensive".
	/// </summary>
	public static Dictionary<string, string> ServerStrs = new Dictionary<string, string> () 
	{{"AggressiveStance",
		"aggressive"},
	{"PassiveStance",
		"passive"},
	{"DefensiveStance",
		"defensive"}};

	private bool m_selected = false;
	public bool IsActive
	{
		get
		{
			return m_selected;
		}
		set
		{
			m_selected = value;
			// Both references must be assigned, and exactly one of the two objects is shown at a
			// time.
			ActiveElement.gameObject.SetActive(m_selected);
			InactiveElement.gameObject.SetActive(!m_selected);
		}
	}

	void OnMouseEnter()
	{
		Tooltip.ShowText(TooltipStrs[this.gameObject.name], "ActionTooltip", null);
	}
	void OnMouseClick()
	{
		ActivateStance();
	}
	void OnMouseExit()
	{
		Tooltip.ShowText("", "", null);
	}

	public void ActivateStance()
	{
		// Skips sending a command for the stance that is already active.
		if(!IsActive)
		{
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("stance " + ServerStrs[this.gameObject.name], 0ul);
		}
	}

}

/*
 * Swaps a combat and a peace element by one flag, registers with the game UI on start, and
 * forwards hover and click to a toggle action.
 */
using UnityEngine;

public class CombatToggle : MonoBehaviour
{
	public GameObject CombatElement;

	public GameObject PeaceElement;

	private bool isCombatActive;

	public ToggleAction ToggleAction = new ToggleCombatModeCommand();

	public bool IsCombatActive
	{
		get
		{
			return isCombatActive;
		}
		set
		{
			isCombatActive = value;
			// Assigning true shows CombatElement and hides PeaceElement; false does the reverse.
			CombatElement.gameObject.SetActive(isCombatActive);
			PeaceElement.gameObject.SetActive(!isCombatActive);
		}
	}

	public void Start()
	{
		GameObjectSingleton<ApplicationController>.Instance.GameUI.ActionCombatToggle = this;
	}

	public void OnMouseOver()
	{
		Tooltip.ShowText(ToggleAction.Label, "ActionTooltip", null);
	}

	public void OnMouseOut()
	{
		Tooltip.ShowText("", "", null);
	}

	public void OnMouseClick()
	{
		ToggleAction.Execute();
	}
}

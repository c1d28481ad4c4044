/*
 * Button that runs a toggle action on click, shows the action's label as a hover tooltip, and
 * shows the on or off visual to match the window state.
 */
using UnityEngine;

public class PetsWindowToggle : MonoBehaviour
{
	public GameObject OnElement;

	public GameObject OffElement;

	public ToggleAction TogglePetsWindow = new PetsWindowAction();

	public void OnMouseClick()
	{
		TogglePetsWindow.Execute();
		// Runs after Execute so the visuals show the state the action just changed.
		UpdateButton();
	}

	public void OnMouseEnter()
	{
		Tooltip.ShowText(TogglePetsWindow.Label, "ActionTooltip", null);
	}

	public void OnMouseExit()
	{
		Tooltip.ShowText("", "", null);
	}

	public void Start()
	{
		UpdateButton();
	}

	private void UpdateButton()
	{
		OnElement.SetActive(IsOn);
		OffElement.SetActive(!IsOn);
	}

	public bool IsOn
	{
		get
		{
			return TogglePetsWindow.IsWindowOpen;
		}
	}

}

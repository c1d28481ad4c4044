/*
 * Drives a Unity toggle button: hovering shows the action's label as a tooltip, clicking runs the
 * auto-target toggle action, and the on or off object is shown to match the static auto-target
 * flag.
 */
using UnityEngine;

public class AutoTargetToggle : MonoBehaviour {
	
	public GameObject OnElement;
	
	
	public GameObject OffElement;
	
	
	public void OnMouseEnter() {
		Tooltip.ShowText(ToggleAutoTarget.Label, "ActionTooltip", null);
	}
	
	
	public void Start() {
		UpdateButton();
	}
	
	
	public void OnMouseExit() {
		Tooltip.ShowText("", "", null);
	}
	
	
	public void OnMouseClick() {
		ToggleAutoTarget.Execute();
		UpdateButton();
	}
	
	
	private void UpdateButton() {
		OnElement.SetActive(AutoTargetOn);
		OffElement.SetActive(!AutoTargetOn);
	}
	
	public ToggleAction ToggleAutoTarget = new AutotargetToggle();
	
	public bool AutoTargetOn {
		get {
			// Reads the static flag rather than the ToggleAutoTarget field, so the button shows
			// the shared state.
			return AutotargetToggle.IsAutotargetOn;
		}
	}
}

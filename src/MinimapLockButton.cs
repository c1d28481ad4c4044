using UnityEngine;

public class MinimapLockButton : MonoBehaviour
{
	public UIImageButton ButtonObj;
	private bool LockedFlag = false;

	public void OnMouseClick()
	{
		// startedin holds the flipped lock state, which becomes the new lock, is saved as 1 or 0,
		// and sets the button's toggle.
		bool startedin = !Minimap.Instance.RotationLocked;
		Minimap.Instance.RotationLocked = startedin;
		PlayerPrefs.SetInt("MinimapLock", (!startedin) ? 0 : 1);
		ButtonObj.Toggled = startedin;
	}

	public void OnMouseEnter()
	{
		Tooltip.ShowText("Lock/Unlock Minimap Rotation", "");
	}

	private void Update()
	{
		// This runs only on the first Update and syncs the toggle to a stored lock; it only ever
		// sets the toggle to true.
		if (!LockedFlag)
		{
		LockedFlag = true;
		if (Minimap.Instance.RotationLocked)
		{
		ButtonObj.Toggled = true;
		}
		}
	}

	public void OnMouseExit()
	{
		// Passes empty text in place of the hint shown on enter.
		Tooltip.ShowText("", "");
	}

}

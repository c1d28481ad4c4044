/*
 * Plays the switch's Reset or Activate animation when an IsActivated change arrives, and ignores
 * other property names.
 */
using UnityEngine;

public class ToggleSwitchObject : MonoBehaviour
{
	public Animation SwitchAnimator;

	private void NotifyObjectPropertyChanged(object[] parameters)
	{
		bool flag = true;
		// Expects the property name first, then its bool value.
		string text = (string)parameters[0];
		bool flag2 = (bool)parameters[1];
		if (!(text == "IsActivated"))
		{
			return;
		}
		if (!flag2)
		{
			SwitchAnimator.Play("Reset");
			return;
		}
		if (flag2 == flag)
		{
			SwitchAnimator.Play("Activate");
			return;
		}
	}
}

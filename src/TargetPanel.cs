/*
 * Shows a target's stripped display name and a health fill fraction in a UI panel, and turns mouse
 * releases on the panel into target actions. Initialize shows the panel, stores the target and
 * hides the mana and stamina bars. Update then recomputes the health fraction each frame.
 */
using UnityEngine;

public class TargetPanel : MonoBehaviour
{
	private MobileInstance _target;

	public UISlider healthBar;

	public UISlider manaBar;

	public UISlider staminaBar;

	public UILabel nameLabel;

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void Initialize(MobileInstance target)
	{
		base.gameObject.SetActive(true);
		_target = target;
		nameLabel.text = CameraLookup.StripSymbols(_target.DisplayName);
		manaBar.gameObject.SetActive(false);
		staminaBar.gameObject.SetActive(false);
	}

	private void OnMouseUp()
	{
		// In NGUI, touch ID -1 is the left mouse button and -2 the right.
		if (UICamera.currentTouchID == -1)
		{
			if (!(_target != null))
			{
				return;
			}
			// Alt with a left click in the Default scheme is checked before any target request.
			if (InputController.Instance.CurControlScheme == InputController.ControlScheme.Default && Input.GetKey(KeyCode.LeftAlt))
			{
				_target.HandleMouseAltClick();
			}
			else if (InputController.Instance.TargetRequestType != 0)
			{
				_target.HandleClick();
			}
			else
			{
				GameObjectSingleton<ApplicationController>.Instance.InputController.SetCurrentTarget(_target);
			}
		}
		else if (UICamera.currentTouchID == -2 && InputController.Instance.CurControlScheme == InputController.ControlScheme.WASD)
		{
			_target.HandleMouseAltClick();
		}
	}

	public void Update()
	{
		if (healthBar != null && _target != null)
		{
			float num = 0f;
			float num2 = 0f;
			if (_target.StatValues.ContainsKey("Health"))
			{
				num = (float)_target.StatValues["Health"].CurrentValue;
				num2 = (float)_target.StatValues["Health"].MaxValue;
			}
			float num3 = 0f;
			// A missing Health stat leaves both values at 0, so the bar shows 0 and no division by
			// zero occurs; 30 of 120 gives 0.25.
			if (num2 != 0f)
			{
				num3 = num / num2;
			}
			healthBar.value = num3;
		}
	}
}

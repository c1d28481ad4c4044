/*
 * Rotates the camera one way while its key is held, sending frame-scaled input each hold to a
 * rotator taken from the input controller and cached. Direction sets the sign and the action name.
 */
using System;
using UnityEngine;

public class CameraRotationAction : ToggleAction
{
	public override string Label
	{
		get
		{
			return "[0099FF]Rotate Camera " + this.Direction.ToString() + this.CheckShortcut() + "[-]";
		}
	}

	public override bool IsHoldable
	{
		get
		{
			return true;
		}
	}

	public override string Caption
	{
		get
		{
			return "Rotate Camera " + this.Direction.ToString();
		}
		set
		{
		}
	}

	public CameraRotationAction(CameraRotationAction.RotationDirection direction)
	{
		this.Direction = direction;
	}

	public override string ActionName
	{
		get
		{
			if (this.Direction == CameraRotationAction.RotationDirection.Clockwise)
			{
				return "CameraRotationActionCW";
			}
			return "CameraRotationActionCCW";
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

	/// <summary>
	/// Any two rotation actions compare equal, whatever their Direction.
	/// </summary>
	public override bool Equals(object other)
	{
		return other is CameraRotationAction;
	}

	public override bool IsEnabled
	{
		get
		{
			return true;
		}
	}

	public override void HoldKey()
	{
		// Base rate of 50 per second. Holding shift doubles it to 100.
		float num = 50f;
		if (Input.GetKey(KeyCode.LeftShift))
		{
			num *= 2f;
		}
		float num2 = 1f;
		if (this.Direction == CameraRotationAction.RotationDirection.Clockwise)
		{
			num2 = -1f;
		}
		// The lookup is retried on every hold until it returns a rotator.
		if (this.cameraRotation == null)
		{
			this.cameraRotation = InputController.Instance.CameraRotator2;
		}
		if (this.cameraRotation != null)
		{
			// The frame time is capped at 2 seconds. Clockwise with shift at 0.02 s gives -1 *
			// 0.02 * 100 = -2.
			this.cameraRotation.AddInput(num2 * (Math.Min(2f, Time.deltaTime) * num));
		}
	}

	public CameraRotationAction.RotationDirection Direction;

	private CameraRotation cameraRotation;

	public enum RotationDirection
	{
		Clockwise,
		Counterclockwise
	}
}

/*
 * Advances the assigned camera along the inherited path each frame with wrapping enabled; arrow
 * keys change speed by 0.1, and R zeroes _pointPickover.
 */
using UnityEngine;

public class FlyOverCameraSpline : CameraSpline
{
	public float CameraSpeed = 5f;

	private void Update()
	{
		// Pressing the down arrow can bring the speed to zero or below, and movement then stops
		// here.
		if (CameraSpeed > 0f && AssignedCameraTrans != null)
		{
			MoveCameraAlongPath(AssignedCameraTrans, Time.deltaTime * CameraSpeed, wrap: true);
		}
		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			CameraSpeed += 0.1f;
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			CameraSpeed -= 0.1f;
		}
		if (Input.GetKeyDown(KeyCode.R))
		{
			_pointPickover = 0f;
		}
	}
}

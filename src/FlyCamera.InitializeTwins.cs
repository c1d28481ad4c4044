using UnityEngine;

public partial class FlyCamera : MonoBehaviour
{
	/// <summary>
	/// Read through ApplicationController on every access, so it always returns whatever camera
	/// that singleton holds at the time.
	/// </summary>
	public Camera GameCamera
	{
		get
		{
			return GameObjectSingleton<ApplicationController>.Instance.GameCamera;
		}
	}

	/// <summary>
	/// Registers this instance, starts it inactive, and builds CameraFlyOvers from the
	/// FlyOverCameraSpline children of the "OnPress" object. If that object is absent,
	/// CameraFlyOvers keeps its previous value.
	/// </summary>
	public void Initialize()
	{
		FlyCamera.Instance = this;
		base.gameObject.SetActive(false);
		GameObject gameObject = GameObject.Find("OnPress");
		if (gameObject != null)
		{
			// One slot per spline child: 3 spline children give a length of 3, with the splines at
			// 0, 1 and 2.
			int num = 0;
			foreach (Transform child in gameObject.transform)
			{
				if (child.GetComponent<FlyOverCameraSpline>())
				{
					num++;
				}
			}
			this.CameraFlyOvers = new CameraSpline[num];
			// Filling starts at index 0, in the same child order that was counted above.
			int num2 = 0;
			foreach (Transform child2 in gameObject.transform)
			{
				FlyOverCameraSpline component = child2.GetComponent<FlyOverCameraSpline>();
				if (component)
				{
					this.CameraFlyOvers[num2] = component;
					num2++;
				}
			}
		}
	}
}

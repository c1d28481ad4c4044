/*
 * Drives a free-flying camera once per frame after Unity's regular updates: keyboard input scales
 * speed, nudges the field of view, moves the transform, and can hand the transform to one of the
 * CameraSpline fly-over paths. While the camera's GameObject is active, it reports the current
 * position to the game client through SendUpdateRangeOverrideMessage. State carried between frames
 * lives in fields: flySpeed is multiplied on a modifier key-down and divided on its key-up, and
 * CFKEDNMLAFM holds a transform the camera keeps facing. Pressing F hands control to MouseOrbit
 * and disables both this component and SimpleSmoothMouseLook. Digit keys, alone or with Left Alt
 * or Left Shift, pick a spline index, detach every spline from this transform and attach the
 * chosen one.
 */
using UnityEngine;

public partial class FlyCamera : MonoBehaviour
{
	public void LateUpdate()
	{
		// Returns before any input is read or any message is sent when the camera's GameObject is
		// inactive, so nothing below runs for that frame.
		if (!base.GetComponent<Camera>().gameObject.gameObject.active)
		{
			return;
		}
		// Switching to MouseOrbit does not return early, so the rest of this frame's movement and
		// the message below still run once before the component stops receiving LateUpdate.
		if (Input.GetKeyDown(KeyCode.F))
		{
			base.gameObject.GetComponent<MouseOrbit>().enabled = true;
			base.gameObject.GetComponent<SimpleSmoothMouseLook>().enabled = false;
			base.enabled = false;
		}
		// Sent on every frame that passes the active check, with the position as it stands before
		// this frame's movement, so the value reported lags the movement below by one frame.
		GameObjectSingleton<ApplicationController>.Instance.GameClient.SendUpdateRangeOverrideMessage(true, base.transform.position);
		// Speed boost is applied as a multiply on key-down and undone by a divide on key-up. With
		// flySpeed 10 and PLIBJLNKFHK 3, holding Shift gives 30 and releasing returns to 10. The
		// pair only cancels if both events are seen while this component is enabled.
		if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
		{
			this.BLCPKOICIKA = true;
			this.flySpeed *= this.PLIBJLNKFHK;
		}
		if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
		{
			this.BLCPKOICIKA = false;
			this.flySpeed /= this.PLIBJLNKFHK;
		}
		// Works like the Shift block with JLHNHICJOGD as the factor. Holding Shift and Ctrl
		// together multiplies by both factors, and releasing them in either order divides each
		// back out.
		if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
		{
			this.LAGPDPPPHIE = true;
			this.flySpeed *= this.JLHNHICJOGD;
		}
		if (Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.RightControl))
		{
			this.LAGPDPPPHIE = false;
			this.flySpeed /= this.JLHNHICJOGD;
		}
		// Field of view changes by one degree on key release, and it is applied to the camera on
		// FlyCamera.Instance rather than this object's camera.
		if (Input.GetKeyUp(KeyCode.Comma))
		{
			FlyCamera.Instance.GetComponent<Camera>().fieldOfView -= 1f;
		}
		if (Input.GetKeyUp(KeyCode.Period))
		{
			FlyCamera.Instance.GetComponent<Camera>().fieldOfView += 1f;
		}
		// Moves by flySpeed per second (scaled by Time.deltaTime). Translate uses local space,
		// so forward follows the camera's facing.
		if (Input.GetAxisRaw("Vertical") != 0f)
		{
			base.transform.Translate(Vector3.forward * this.flySpeed * Input.GetAxisRaw("Vertical") * Time.deltaTime);
		}
		if (Input.GetAxisRaw("Horizontal") != 0f)
		{
			base.transform.Translate(Vector3.right * this.flySpeed * Input.GetAxisRaw("Horizontal") * Time.deltaTime);
		}
		// E is checked first, so holding E and Q together moves only up.
		if (Input.GetKey(KeyCode.E))
		{
			base.transform.Translate(Vector3.up * this.flySpeed * Time.deltaTime);
		}
		else if (Input.GetKey(KeyCode.Q))
		{
			base.transform.Translate(Vector3.down * this.flySpeed * Time.deltaTime);
		}
		// Runs after all translation, so whenever CFKEDNMLAFM is set, the rotation is overwritten
		// each frame to face it, replacing any rotation set earlier in the frame.
		if (this.CFKEDNMLAFM != null)
		{
			base.transform.LookAt(this.CFKEDNMLAFM);
		}
		// Copies the GameCamera pose after LookAt, so on this frame the copied rotation stands; on
		// the next frame LookAt takes over again if CFKEDNMLAFM is still set.
		if (Input.GetKeyDown(KeyCode.M))
		{
			base.transform.position = this.GameCamera.transform.position;
			base.transform.rotation = this.GameCamera.transform.rotation;
		}
		// Only one branch of this chain runs per frame. Left Alt with 1 to 4 selects indices 18 to
		// 21, Left Shift with 1 to 9 selects 9 to 17, a bare digit 1 to 9 selects 0 to 8, and 0
		// detaches everything. The modifier branches come first because a bare digit test would
		// also match while Alt or Shift is held. Each guard requires Length to be at least index
		// plus one, so an index past the end is never read.
		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha1) && this.CameraFlyOvers.Length >= 19)
		{
			// Clears every non-null spline's AssignedCameraTrans first so the chosen spline is the
			// only one holding this transform; null entries are skipped.
			foreach (CameraSpline cameraSpline in this.CameraFlyOvers)
			{
				if (cameraSpline != null)
				{
					cameraSpline.AssignedCameraTrans = null;
				}
			}
			// UpdatePath is called on the chosen spline before the transform is assigned to it.
			this.CameraFlyOvers[18].UpdatePath();
			this.CameraFlyOvers[18].AssignedCameraTrans = base.transform;
			// LookAtObj is checked separately; if it is shorter than CameraFlyOvers, CFKEDNMLAFM
			// keeps whatever it held before, which can be a target from an earlier selection.
			if (this.LookAtObj.Length >= 19)
			{
				this.CFKEDNMLAFM = this.LookAtObj[18];
			}
		}
		else if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha2) && this.CameraFlyOvers.Length >= 20)
		{
			foreach (CameraSpline cameraSpline2 in this.CameraFlyOvers)
			{
				if (cameraSpline2 != null)
				{
					cameraSpline2.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[19].UpdatePath();
			this.CameraFlyOvers[19].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 20)
			{
				this.CFKEDNMLAFM = this.LookAtObj[19];
			}
		}
		else if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha3) && this.CameraFlyOvers.Length >= 21)
		{
			foreach (CameraSpline cameraSpline3 in this.CameraFlyOvers)
			{
				if (cameraSpline3 != null)
				{
					cameraSpline3.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[20].UpdatePath();
			this.CameraFlyOvers[20].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 21)
			{
				this.CFKEDNMLAFM = this.LookAtObj[20];
			}
		}
		else if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha4) && this.CameraFlyOvers.Length >= 22)
		{
			foreach (CameraSpline cameraSpline4 in this.CameraFlyOvers)
			{
				if (cameraSpline4 != null)
				{
					cameraSpline4.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[21].UpdatePath();
			this.CameraFlyOvers[21].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 22)
			{
				this.CFKEDNMLAFM = this.LookAtObj[21];
			}
		}
		else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha1) && this.CameraFlyOvers.Length >= 10)
		{
			foreach (CameraSpline cameraSpline5 in this.CameraFlyOvers)
			{
				if (cameraSpline5 != null)
				{
					cameraSpline5.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[9].UpdatePath();
			this.CameraFlyOvers[9].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 10)
			{
				this.CFKEDNMLAFM = this.LookAtObj[9];
			}
		}
		else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha2) && this.CameraFlyOvers.Length >= 11)
		{
			foreach (CameraSpline cameraSpline6 in this.CameraFlyOvers)
			{
				if (cameraSpline6 != null)
				{
					cameraSpline6.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[10].UpdatePath();
			this.CameraFlyOvers[10].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 11)
			{
				this.CFKEDNMLAFM = this.LookAtObj[10];
			}
		}
		else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha3) && this.CameraFlyOvers.Length >= 12)
		{
			foreach (CameraSpline cameraSpline7 in this.CameraFlyOvers)
			{
				if (cameraSpline7 != null)
				{
					cameraSpline7.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[11].UpdatePath();
			this.CameraFlyOvers[11].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 12)
			{
				this.CFKEDNMLAFM = this.LookAtObj[11];
			}
		}
		else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha4) && this.CameraFlyOvers.Length >= 13)
		{
			foreach (CameraSpline cameraSpline8 in this.CameraFlyOvers)
			{
				if (cameraSpline8 != null)
				{
					cameraSpline8.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[12].UpdatePath();
			this.CameraFlyOvers[12].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 13)
			{
				this.CFKEDNMLAFM = this.LookAtObj[12];
			}
		}
		else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha5) && this.CameraFlyOvers.Length >= 14)
		{
			foreach (CameraSpline cameraSpline9 in this.CameraFlyOvers)
			{
				if (cameraSpline9 != null)
				{
					cameraSpline9.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[13].UpdatePath();
			this.CameraFlyOvers[13].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 14)
			{
				this.CFKEDNMLAFM = this.LookAtObj[13];
			}
		}
		else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha6) && this.CameraFlyOvers.Length >= 15)
		{
			foreach (CameraSpline cameraSpline10 in this.CameraFlyOvers)
			{
				if (cameraSpline10 != null)
				{
					cameraSpline10.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[14].UpdatePath();
			this.CameraFlyOvers[14].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 15)
			{
				this.CFKEDNMLAFM = this.LookAtObj[14];
			}
		}
		else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha7) && this.CameraFlyOvers.Length >= 16)
		{
			foreach (CameraSpline cameraSpline11 in this.CameraFlyOvers)
			{
				if (cameraSpline11 != null)
				{
					cameraSpline11.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[15].UpdatePath();
			this.CameraFlyOvers[15].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 16)
			{
				this.CFKEDNMLAFM = this.LookAtObj[15];
			}
		}
		else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha8) && this.CameraFlyOvers.Length >= 17)
		{
			foreach (CameraSpline cameraSpline12 in this.CameraFlyOvers)
			{
				if (cameraSpline12 != null)
				{
					cameraSpline12.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[16].UpdatePath();
			this.CameraFlyOvers[16].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 17)
			{
				this.CFKEDNMLAFM = this.LookAtObj[16];
			}
		}
		else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha9) && this.CameraFlyOvers.Length >= 18)
		{
			foreach (CameraSpline cameraSpline13 in this.CameraFlyOvers)
			{
				if (cameraSpline13 != null)
				{
					cameraSpline13.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[17].UpdatePath();
			this.CameraFlyOvers[17].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 18)
			{
				this.CFKEDNMLAFM = this.LookAtObj[17];
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha1) && this.CameraFlyOvers.Length >= 1)
		{
			foreach (CameraSpline cameraSpline14 in this.CameraFlyOvers)
			{
				if (cameraSpline14 != null)
				{
					cameraSpline14.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[0].UpdatePath();
			this.CameraFlyOvers[0].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 1)
			{
				this.CFKEDNMLAFM = this.LookAtObj[0];
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha2) && this.CameraFlyOvers.Length >= 2)
		{
			foreach (CameraSpline cameraSpline15 in this.CameraFlyOvers)
			{
				if (cameraSpline15 != null)
				{
					cameraSpline15.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[1].UpdatePath();
			this.CameraFlyOvers[1].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 2)
			{
				this.CFKEDNMLAFM = this.LookAtObj[1];
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha3) && this.CameraFlyOvers.Length >= 3)
		{
			foreach (CameraSpline cameraSpline16 in this.CameraFlyOvers)
			{
				if (cameraSpline16 != null)
				{
					cameraSpline16.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[2].UpdatePath();
			this.CameraFlyOvers[2].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 3)
			{
				this.CFKEDNMLAFM = this.LookAtObj[2];
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha4) && this.CameraFlyOvers.Length >= 4)
		{
			foreach (CameraSpline cameraSpline17 in this.CameraFlyOvers)
			{
				if (cameraSpline17 != null)
				{
					cameraSpline17.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[3].UpdatePath();
			this.CameraFlyOvers[3].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 4)
			{
				this.CFKEDNMLAFM = this.LookAtObj[3];
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha5) && this.CameraFlyOvers.Length >= 5)
		{
			foreach (CameraSpline cameraSpline18 in this.CameraFlyOvers)
			{
				if (cameraSpline18 != null)
				{
					cameraSpline18.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[4].UpdatePath();
			this.CameraFlyOvers[4].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 5)
			{
				this.CFKEDNMLAFM = this.LookAtObj[4];
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha6) && this.CameraFlyOvers.Length >= 6)
		{
			foreach (CameraSpline cameraSpline19 in this.CameraFlyOvers)
			{
				if (cameraSpline19 != null)
				{
					cameraSpline19.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[5].UpdatePath();
			this.CameraFlyOvers[5].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 6)
			{
				this.CFKEDNMLAFM = this.LookAtObj[5];
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha7) && this.CameraFlyOvers.Length >= 7)
		{
			foreach (CameraSpline cameraSpline20 in this.CameraFlyOvers)
			{
				if (cameraSpline20 != null)
				{
					cameraSpline20.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[6].UpdatePath();
			this.CameraFlyOvers[6].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 7)
			{
				this.CFKEDNMLAFM = this.LookAtObj[6];
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha8) && this.CameraFlyOvers.Length >= 8)
		{
			foreach (CameraSpline cameraSpline21 in this.CameraFlyOvers)
			{
				if (cameraSpline21 != null)
				{
					cameraSpline21.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[7].UpdatePath();
			this.CameraFlyOvers[7].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 8)
			{
				this.CFKEDNMLAFM = this.LookAtObj[7];
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha9) && this.CameraFlyOvers.Length >= 9)
		{
			foreach (CameraSpline cameraSpline22 in this.CameraFlyOvers)
			{
				if (cameraSpline22 != null)
				{
					cameraSpline22.AssignedCameraTrans = null;
				}
			}
			this.CameraFlyOvers[8].UpdatePath();
			this.CameraFlyOvers[8].AssignedCameraTrans = base.transform;
			if (this.LookAtObj.Length >= 9)
			{
				this.CFKEDNMLAFM = this.LookAtObj[8];
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha0))
		{
			foreach (CameraSpline cameraSpline23 in this.CameraFlyOvers)
			{
				if (cameraSpline23 != null)
				{
					cameraSpline23.AssignedCameraTrans = null;
				}
			}
			// Without this, the camera would keep facing the last look-at target after being
			// detached from all splines.
			this.CFKEDNMLAFM = null;
		}
	}
}

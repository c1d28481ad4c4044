/*
 * Moves and turns this object each frame from gamepad input, using a FlyCamera on the same object.
 * Start copies that camera's fly speed once, and LateUpdate then reads the triggers, sticks and
 * shoulder buttons to translate in local space and rotate through Euler angles.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyCameraJoystick : MonoBehaviour
{
	public FlyCamera flyCamera;
	public float flySpeed;
	public float turnSpeed = 0.25f;
	private float fastMultiplier = 3f;
	private float slowMultiplier = 0.2f;

	public void Start()
	{
		this.flyCamera = base.gameObject.GetComponent<FlyCamera>();
		// Copied once, so later changes to the FlyCamera's flySpeed are not seen here.
		this.flySpeed = this.flyCamera.flySpeed;
	}

	public void LateUpdate()
	{
		float num = this.flySpeed;
		float num2 = this.turnSpeed;
		if (Input.GetKeyDown(KeyCode.JoystickButton1))
		{
			// Button 1 snaps this camera to the game camera's position and rotation.
			this.flyCamera.transform.position = this.flyCamera.GameCamera.transform.position;
			this.flyCamera.transform.rotation = this.flyCamera.GameCamera.transform.rotation;
		}
		if (Input.GetAxisRaw("RightTrigger") != 0f)
		{
			// Amounts are per frame, with no Time.deltaTime scaling.
			base.transform.Translate(Vector3.down * num * Input.GetAxisRaw("RightTrigger"));
		}
		if (Input.GetAxisRaw("LeftTrigger") != 0f)
		{
			base.transform.Translate(Vector3.up * num * Input.GetAxisRaw("LeftTrigger"));
		}
		// The triggers run before these modifiers, so vertical movement always uses base speed.
		if (Input.GetKey(KeyCode.JoystickButton5))
		{
			num *= this.fastMultiplier;
			num2 *= this.fastMultiplier;
		}
		// With both shoulders held the factors stack: 3 × 0.2 gives 0.6 of base speed.
		if (Input.GetKey(KeyCode.JoystickButton4))
		{
			num *= this.slowMultiplier;
			num2 *= this.slowMultiplier;
		}
		if (Input.GetAxisRaw("JoystickVertical") != 0f)
		{
			base.transform.Translate(Vector3.forward * num * Input.GetAxis("JoystickVertical"));
		}
		if (Input.GetAxisRaw("JoystickHorizontal") != 0f)
		{
			base.transform.Translate(Vector3.right * num * Input.GetAxisRaw("JoystickHorizontal"));
		}
		if (Input.GetAxisRaw("RightJoystickVertical") != 0f)
		{
			float axisRaw = Input.GetAxisRaw("RightJoystickVertical");
			Vector3 vector = base.transform.rotation.eulerAngles;
			// The pitch axis is negated before it is added to the x angle.
			base.transform.rotation = Quaternion.Euler(vector.x + axisRaw * -1f * num2, vector.y, vector.z);
		}
		if (Input.GetAxisRaw("RightJoystickHorizontal") != 0f)
		{
			float axisRaw2 = Input.GetAxisRaw("RightJoystickHorizontal");
			Vector3 vector2 = base.transform.rotation.eulerAngles;
			base.transform.rotation = Quaternion.Euler(vector2.x, vector2.y + axisRaw2 * num2, vector2.z);
		}
	}
}

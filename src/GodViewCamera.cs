/*
 * Free-flying camera that takes over from the main game camera while it is switched on through
 * SetEnabled. On enable it copies that camera's pose and deactivates it. Each frame it then moves
 * from axis and key input, with Shift and Control scaling speed while held. Disabling reactivates
 * the main camera along with the action and status panels.
 */
using UnityEngine;

public class GodViewCamera : MonoBehaviour {
	public static GodViewCamera Instance;



	public float flySpeed = 10;
	float rotationSpeed = 30;

	float movementSpeedNormal = 3f;
	/// <summary>
	/// Multipliers applied to flySpeed on key down and undone by division on key up; e.g. a
	/// flySpeed of 10 becomes 30 while Shift is held and 2 while Control is held.
	/// </summary>
	float movementSpeedSlow = .20f;

	bool movementSpeedNormalPressed;
	bool movementSpeedSlowPressed;
	bool followsPlayer;


	void Start()
	{
		Instance = this;
		// Hides this camera's object right after registering the instance, so it stays off until
		// SetEnabled(true) is called.
		gameObject.GetComponent<Camera>().gameObject.SetActive(false);
	}

	void Update() 
	{
		if(!GetComponent<Camera>().gameObject.activeInHierarchy)
			return;

		if(Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
		{
			movementSpeedNormalPressed = true;
			flySpeed *= movementSpeedNormal;
		}
		
		if(Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
		{	
			movementSpeedNormalPressed = false;
			flySpeed /= movementSpeedNormal;
		}
		
		if(Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
		{
			movementSpeedSlowPressed = true;
			flySpeed *= movementSpeedSlow;
		}

		if(Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.RightControl))
		{
			movementSpeedSlowPressed = false;
			flySpeed /= movementSpeedSlow;
		}

		
		if(Input.GetAxisRaw("Vertical") != 0.0f)
		{
			// flySpeed is scaled by Time.deltaTime, so travel distance does not depend on
			// frame rate.
			transform.Translate(Vector3.forward * flySpeed * Input.GetAxisRaw("Vertical") * Time.deltaTime, Space.World);
		}
		
		if(Input.GetAxisRaw("Horizontal") != 0.0f)
		{
			transform.Translate(Vector3.right * flySpeed * Input.GetAxisRaw("Horizontal") * Time.deltaTime, Space.World);
		}
		
		// E takes precedence over Q, and these vertical moves use local space, unlike the
		// world-space axis moves above.
		if(Input.GetKey(KeyCode.E))
		{
			transform.Translate(Vector3.up * flySpeed * Time.deltaTime);
		}
		else if(Input.GetKey(KeyCode.Q))
		{
			transform.Translate(Vector3.down * flySpeed * Time.deltaTime);
		}
		
		// M snaps this camera back to the main camera's current pose.
		if(Input.GetKeyDown(KeyCode.M))
		{
			transform.position = MainGameCamera.transform.position;
			transform.rotation = MainGameCamera.transform.rotation;
		}
	}

	public Camera MainGameCamera
	{
		// Looked up through the application controller on every access rather than cached.
		get{ return GameObjectSingleton<ApplicationController>.Instance.GameCamera;}
	}

	public void SetEnabled(bool _enable)
	{
		if(_enable)
		{
			transform.position = MainGameCamera.transform.position;
			transform.rotation = MainGameCamera.transform.rotation;

			MainGameCamera.gameObject.SetActive(false);
			gameObject.SetActive(true);
			followsPlayer = true;
		}
		else if(!_enable)
		{
			MainGameCamera.gameObject.SetActive(true);
			gameObject.SetActive(false);
			
			GameObjectSingleton<ApplicationController>.Instance.GameUI.ActionPanel.gameObject.SetActive(true);
			GameObjectSingleton<ApplicationController>.Instance.GameUI.StatusBarPanel.gameObject.SetActive(true);
			
			followsPlayer = false;
		}
	}
}

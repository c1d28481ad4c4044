/*
 * Deactivates its game object once accumulated frame time exceeds timeout seconds.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour {
	public float timeout = 0.5f; //default timeout is 0.5 second
	float elapsed;
	
	public void SetTimeOut(float seconds) {
		timeout = seconds;
	}

	void Update () {
		elapsed += Time.deltaTime;
	
		if (elapsed > timeout) {
			// Clearing elapsed first lets a reactivated object wait a full timeout again.
			elapsed = 0f;
			gameObject.SetActive(false);
		}
	}
	
	public void ResetTime() {
		elapsed = 0f;
	}
}

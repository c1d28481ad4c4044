/*
 * Switches between a free-flying camera and the game camera by swapping which camera object is
 * active, where the streamer focus points, and the isFlyActive flag.
 */
using UnityEngine;

public partial class FlyCamera : MonoBehaviour
{
	public void SetEnabled(bool state)
	{
		if (state)
		{
			// Copying the game camera's pose first means the fly view starts where the game view
			// was.
			base.transform.position = this.GameCamera.transform.position;
			base.transform.rotation = this.GameCamera.transform.rotation;
			this.GameCamera.GetComponent<Camera>().gameObject.SetActive(false);
			base.GetComponent<Camera>().gameObject.SetActive(true);
			GameObjectSingleton<ApplicationController>.Instance.SetStreamerFocus(base.transform);
			this.isFlyActive = true;
			return;
		}
		if (!state)
		{
			base.GetComponent<Camera>().gameObject.SetActive(false);
			this.GameCamera.GetComponent<Camera>().gameObject.SetActive(true);
			GameObjectSingleton<ApplicationController>.Instance.SetStreamerFocus(GameObjectSingleton<ApplicationController>.Instance.Player.transform);
			// Only the disable path sends this message, passing false and a zero vector.
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendUpdateRangeOverrideMessage(false, Vector3.zero);
			this.isFlyActive = false;
		}
	}
}

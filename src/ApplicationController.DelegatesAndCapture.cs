/*
 * Declares the controller's callback delegates and a three-state app enum, plus a coroutine that
 * overlays a screenshot of the current frame under the UI camera until the client and streamers
 * finish loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ApplicationController : GameObjectSingleton<ApplicationController>
{
	public delegate void SceneLoadHandler(string message);
	public delegate void LoginWaitHandler(string message);
	public delegate void LoginCallback();
	public delegate void ConnectHandler(List<PreviewEntry> previews, List<ItemInfo> items, string text, int value);
	public delegate void ErrorHandler(string message, string details);
	public delegate void ServerListHandler(List<ServerEntry> servers);
	public delegate void DisconnectHandler(string reason, string details);
	public delegate void ActionEventHandler(StoreCommand command, string first, string second);
	public delegate void IntPairHandler(int first, int second);
	
	public enum AppState
	{
		Login,
		Loading,
		Game,
	}

	/// <summary>
	/// isReady is true only while the overlay exists, which lasts at least 0.2 seconds.
	/// </summary>
	private IEnumerator CaptureRoutine()
	{
		GameObject frozenObject;
		// ReadPixels must run after rendering completes, or it reads a partial frame.
		yield return new WaitForEndOfFrame();
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();
		Transform cameraTransform = GameUI.transform.Find("Camera");
		frozenObject = CameraLookup.AddChild(cameraTransform.gameObject, GameUI.FrozenScreenTexturePrefab);
		frozenObject.name = "FrozenScreenTexture";
		// Places the overlay at z -100 relative to the camera.
		frozenObject.transform.localPosition = new Vector3(0, 0, -20 * 5);
		UITexture component = frozenObject.GetComponent<UITexture>();
		// Screen pixels times ELJOJNKBAGO, e.g. 1920 × 0.5 gives 960.
		component.AJFFKOGEENE = (int) (Screen.width * GameUI.ELJOJNKBAGO);
		component.NJNOBHMINPM = (int) (Screen.height * GameUI.ELJOJNKBAGO);
		component.INCKIOGIAJD = screenTexture;
		isReady = true;
		yield return new WaitForSeconds(1f / 5);
		// Checks once per frame and exits only when FLJCEDLLPDM is false and no streamers remain.
		while (gameClient.FLJCEDLLPDM || CountLoadingStreamers() > 0)
		{
			yield return new WaitForEndOfFrame();
		}

		Destroy(frozenObject);
		isReady = false;
	}
}

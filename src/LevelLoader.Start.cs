using UnityEngine;

public partial class LevelLoader : MonoBehaviour
{
	/// <summary>
	/// Runs once before the first frame; the loading camera is shown only when no main camera
	/// exists, and the fade out runs only if a fader was found (without one it counts as done).
	/// </summary>
	void Start()
	{
		Debug.Log("CurState = LoadState.EnterFadeOut");

		// set the post camera fader if it can be found
		if(Camera.main != null)
		{
			cameraFade = Camera.main.GetComponent<CameraFade>();
			
			// turn off the loader camera
			LoaderCamera.gameObject.SetActive(false);
		}
		// otherwise just turn on the loader camera
		else LoaderCamera.gameObject.SetActive(true);
		
		// fade out the current scene
		CurState = LoaderState.EnterFadeOut;
		if(cameraFade != null)
		{
			// set the post camera instantly fading out ( starting the cutscene camera fade in )
			cameraFade.ScreenOverlayColor = new Color(1, 1, 1, 0);
			
			// start the actual fade out
			cameraFade.StartFade( new Color( 1, 1, 1, 1 ), 1 );
		}
	}
}

using UnityEngine;

public partial class LevelLoader : MonoBehaviour
{
	/// <summary>
	/// Runs once before the first frame; the loading camera is shown only when no main camera
	/// exists, and the fade state is entered only if a fader was found.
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
		if(cameraFade != null)
		{
			// If the main camera has no CameraFade, the state stays unchanged and no fade starts.
			CurState = LoaderState.EnterFadeOut;

			// set the post camera instantly fading out ( starting the cutscene camera fade in )
			cameraFade.ScreenOverlayColor = new Color(1, 1, 1, 0);
			
			// start the actual fade out
			cameraFade.StartFade( new Color( 1, 1, 1, 1 ), 1 );
		}
	}
}

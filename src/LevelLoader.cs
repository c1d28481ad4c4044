using UnityEngine;

public partial class LevelLoader : MonoBehaviour {

	// Members
	public LoaderState CurState;
	public Camera LoaderCamera;
	private bool loadReady = false;
	// Camera fade component
	private CameraFade cameraFade;
	private float loadStartTime;
	// Current active objects before loading new level
	private static GameObject[] sceneObjects;
	
    public static void LoadScene(string sceneName)
    {
		LevelLoader.SceneToLoad = sceneName;
		// Snapshot of every object that exists before the loading scene is added; these are what
		// get destroyed once the new level is ready, so it must be taken before either additive
		// load.
		LevelLoader.sceneObjects = ((GameObject[])UnityEngine.Object.FindSceneObjectsOfType(typeof(GameObject)));
		Application.LoadLevelAdditiveAsync(LevelLoader.LoadingScene);
		CameraFade component = Camera.main.GetComponent<CameraFade>();
		if (component != null)
		{
			component.StartFade(new Color(1f, 1f, 1f, 1f), 2f);
		}
    }

    void Update()
    {
		if(CurState == LoaderState.EnterFadeOut)
		{
			// A false value here, or no fader on the old camera, is taken as the fade having
			// finished; only then is the camera swapped.
			if(cameraFade == null || cameraFade.KGAFDBFJLIC==false)
			{
				Debug.Log("CurState = LoadState.EnterFadeIn");
				CurState = LoaderState.EnterFadeIn;

				var camPrev = Camera.main;
                LoaderCamera.gameObject.SetActive(true);
                // The previous main camera is disabled so only the loader camera renders during
                // loading.
                if (camPrev!=null) camPrev.gameObject.SetActive(false);
				cameraFade = LoaderCamera.GetComponent<CameraFade>();
				cameraFade.NKBDBGGMFCB = new Color(1F, 1F, 1F, 1F);
				cameraFade.StartFade(new Color(1F, 1F, 1F, 0F), 1F);
			}
		}
		// Not an else-if, so the state set above is checked in the same frame.
		if(CurState == LoaderState.EnterFadeIn)
		{
			if(ApplicationController.Instance.GameLaunched)
			{
				Debug.Log("CurState = LoadState.Loading");
				CurState = LoaderState.Loading;
				loadStartTime = Time.time;
				Application.LoadLevelAdditiveAsync(SceneToLoad);
			}
		}
		// Wait for load to finish
		else if(CurState == LoaderState.Loading)
		{
			// Once we've loaded long enough, unload all previous levels
			if(loadReady==true && Time.time - loadStartTime > MinLoadTime)
			{
                foreach (var objToClear in sceneObjects)
                {
                    Destroy(objToClear);
                }

                Debug.Log("CurState = LoadState.FadeOut");
				CurState = LevelLoader.LoaderState.ExitFadeOut;
				cameraFade.StartFade(new Color(1F, 1F, 1F, 1F), 1F);
			}
		}
		// Wait for the camera to fade out
		else if(CurState == LoaderState.ExitFadeOut)
		{
			if(cameraFade.KGAFDBFJLIC==false)
			{
				Debug.Log("CurState = LoadState.FadeIn");
				CurState = LevelLoader.LoaderState.ExitFadeIn;

				Camera.main.gameObject.SetActive(true);
                LoaderCamera.gameObject.SetActive(false);
                cameraFade = Camera.main.GetComponent<CameraFade>();
				cameraFade.NKBDBGGMFCB = new Color(1F, 1F, 1F, 1F);
				cameraFade.StartFade(new Color(1F, 1F, 1F, 0F), 1F);
			}
		}
		// Wait for the camera to clear
		else if(CurState == LoaderState.ExitFadeIn)
		{
			if(cameraFade.KGAFDBFJLIC == false)
			{
				CurState = LevelLoader.LoaderState.Done;
				// The loader removes itself once the screen has cleared.
				Destroy(this.gameObject);
			}
		}
    }
}

/*
 * Counts frames per roughly one-second window in Update and shows the latest count as a white FPS
 * label in the top-left corner through OnGUI.
 */
using UnityEngine;

public class RFX4_FPS : MonoBehaviour
{
	float updateTime = 0.0f;
	int fpsFrames = 0;
	float fps;
	readonly GUIStyle style = new GUIStyle();

    void Awake ()
    {
        style.fontSize = 14;
        style.normal.textColor = new Color(1, 1, 1); 
    }

	void OnGUI()
	{
		GUI.Label(new Rect(0, 0, 30, 30), "FPS: " + (int)fps, style);
	}

    void Update()
	{
		updateTime -= Time.deltaTime;
		++fpsFrames;

		// Since updateTime starts at zero, the first frame closes a window at once, so the label
		// first reads 1 before any full-second count.
		if (updateTime <= 0.0f)
		{
			fps = fpsFrames;

            updateTime = 1.0f;
            fpsFrames = 0;
            
		}
	}
}

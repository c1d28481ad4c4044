using UnityEngine;

public class DebugUI : MonoBehaviour
{

    private int[] frameTimes = new int[60];
    private int frameTimeIndex = 0;

    // These variables are used to store the min, max and average frame rates
    private int averageFPS = 0;
    private int maxFPS = 0;
    private int minFPS = 0;

    // This Rect will be used to define the position of the window
    private Rect windowRect = new Rect(10, 10, 120, 96);

    // This GUIStyle will be used to define the appearance of the window
    private GUIStyle guiStyle;
    public bool allowDrag = true;


    // Update is called once per frame
    void Update()
    {
        // Calculate the current frame time
        frameTimes[frameTimeIndex] = (int)(1f / Time.unscaledDeltaTime);
        frameTimeIndex = frameTimeIndex + 1;
        if (frameTimeIndex >= frameTimes.Length)
        {
            frameTimeIndex = 0;
        }

        // Calculate the average, max and min frame rates
        int total = 0;
        int max = 0;
        // Starts at int.MaxValue so the first sample always becomes the minimum; slots not yet
        // written hold 0, so during the first 60 frames min stays 0 and the average is pulled low.
        int min = int.MaxValue;
        for (int i = 0; i < frameTimes.Length; i++)
        {
            total += frameTimes[i];
            if (frameTimes[i] > max)
            {
                max = frameTimes[i];
            }
            if (frameTimes[i] < min)
            {
                min = frameTimes[i];
            }
            averageFPS = total / frameTimes.Length;
            maxFPS = max;
            minFPS = min;


        }


    }

    void OnGUI()
    {
        if (guiStyle == null)
        {
            guiStyle = new GUIStyle(GUI.skin.label);
            guiStyle.normal.textColor = Color.white;
            guiStyle.alignment = TextAnchor.MiddleCenter;
        }

        // GUI.Window returns the dragged position, so assigning it back is what keeps the window
        // where the player left it.
        windowRect = GUI.Window(0, windowRect, DoMyWindow, "");
    }

    void DoMyWindow(int windowID)
    {
        // Display the text for the window
        GUI.Label(new Rect(0, 0, windowRect.width, windowRect.height), "Avg FPS: " + averageFPS + "\nMin FPS: " + minFPS + "\nMax FPS: " + maxFPS, guiStyle);
        if (allowDrag)
        {
            // Drag area covers the whole window, so any point on the panel starts a drag.
            GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
        }
    }
}

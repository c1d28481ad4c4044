/*
 * Forwards UI hover, click and window-close events to the ApplicationController singleton's
 * playback methods, each with its own configured path, but only while the shared sound flag is on.
 */
using UnityEngine;

public class FMODUISound : MonoBehaviour {
    public string OptionalMouseHoverPath;
    public string OptionalMouseClickPath;

    public string OptionalWindowClosePath;


    public void OnMouseHover()
    {
        if (soundOn)
        {
            GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonMouseOver(OptionalMouseHoverPath);
        }

    }
    public void OnMouseClick()
    {
        if (soundOn)
        {
            GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick(OptionalMouseClickPath);
        }

    }
    public void OnWindowClose()
    {
        if (soundOn)
        {
            GameObjectSingleton<ApplicationController>.Instance.PlayOnCloseWindow(OptionalWindowClosePath);
        }

    }

    private bool soundOn=true;
    /// <summary>
    /// Sets the flag that all three handlers read; passing false mutes them until a later call
    /// passes true.
    /// </summary>
    public void ChangeSoundToggle(bool isOn)
    {
        soundOn = isOn;
    }
}

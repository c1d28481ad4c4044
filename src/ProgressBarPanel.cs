/*
 * Shows a timed progress bar: ShowProgress caches the slider, sets colour, label and timer and
 * activates the panel, then Update fills the bar each frame and hides it afterwards.
 */
using UnityEngine;

public class ProgressBarPanel : MonoBehaviour
{
    private UISlider progressSlider;

    private float duration;

    private float elapsed;

    private Color defaultColor = new Color(0.77f, 0.37f, 0.02f);

    public void Update()
    {
        elapsed += Time.deltaTime;
        // Half a second of grace keeps the full bar visible, so with a time of 2 the panel hides
        // at 2.5 seconds.
        if (elapsed >= duration + 0.5)
        {
            base.gameObject.SetActive(value: false);
        }
        else
        {
            progressSlider.value = Mathf.Min(elapsed / duration, 1f);
        }
    }

    public void CancelProgress()
    {
        base.gameObject.SetActive(value: false);
    }

    public void ShowProgress(string text, float time, string colorHex = "")
    {
        if (progressSlider == null)
        {
            progressSlider = base.transform.Find("ProgressBar").GetComponent<UISlider>();
        }
        Color color = defaultColor;
        // Only a six-character hex string replaces the default colour.
        if (colorHex != null && colorHex != "" && colorHex.Length == 6)
        {
            color = CameraLookup.ParseColor(colorHex, 0);
        }
        base.gameObject.SetActive(value: true);
        progressSlider.transform.Find("Foreground").GetComponent<UISprite>().color = color;
        progressSlider.transform.Find("Label").GetComponent<UILabel>().text = text;
        // Resetting elapsed restarts a bar that is already running.
        elapsed = 0f;
        duration = time;
    }
}

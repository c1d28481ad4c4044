using UnityEngine;

public class DynamicWindowProgressBar : MonoBehaviour
{
    private Color fillColor = new Color(0.77f, 0.37f, 0.02f);

    private UISlider progressSlider;
    private float maxDuration;
    /// <summary>
    /// Counts elapsed time upward from zero by frame time; Initialize resets it.
    /// </summary>
    private float remainingTime = 0f;
    private bool hideAtEnd = false;

    private void Update()
    {
        remainingTime += Time.deltaTime;
        // Filling stops half a second after the duration ends, and the object is deactivated then
        // only if hideAtEnd was set.
        if (remainingTime >= maxDuration + 0.5f)
        {
            if (hideAtEnd)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            // With duration 4 and 2 seconds elapsed the bar shows 0.5; Min holds it at full during
            // the extra half second.
            progressSlider.sliderValue = Mathf.Min(remainingTime / maxDuration, 1f);
        }
    }

    /// <summary>
    /// Caches the slider that Update writes to, so Update relies on a prior call here.
    /// </summary>
    public void Initialize(float width, float height, int depth, string title, float duration, bool hideAtEnd, string color = "")
    {
        if (progressSlider == null)
        {
            progressSlider = GetComponent<UISlider>();
        }

        Color barColor = fillColor;
        // Only a six-character string replaces the default orange fill.
        if (color != null && color != "" && color.Length == 6)
        {
            barColor = ColorParser.ParseColor(color, 0);
        }

        gameObject.SetActive(true);

        var labelTitle = progressSlider.transform.Find("Label").GetComponent<UILabel>();
        labelTitle.text = title;
        labelTitle.depth = depth + labelTitle.depth;

        // With width 200 the frame sits at -100 and the foreground at -97, so the 194-wide bar
        // leaves 3 units each side.
        progressSlider.transform.Find("Frame").localPosition = new Vector3(Mathf.Floor(-width / 2f), 0f, 0f);
        progressSlider.transform.Find("Foreground").localPosition = new Vector3(Mathf.Floor(-(width / 2f) + 3f), 0f, 0f);

        var frame = progressSlider.transform.Find("Frame").GetComponent<UISprite>();
        frame.width = (int)width;
        frame.depth = depth + frame.depth;

        var bar = progressSlider.transform.Find("Foreground").GetComponent<UISprite>();
        bar.color = barColor;
        bar.depth = depth + bar.depth;
        bar.width = (int)width - 6;

        // Restarts timing and the bar from empty.
        progressSlider.sliderValue = 0f;
        remainingTime = 0f;
        maxDuration = duration;
        this.hideAtEnd = hideAtEnd;
    }
}

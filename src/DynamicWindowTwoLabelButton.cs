/*
 * Sets up a button whose text carries two pipe-separated labels. The base is initialized with
 * empty text, then the parts are written into the child labels "Label1" and "Label2", each drawn
 * two depth steps above baseDepth. The "faded" style then lowers the alpha of the button colors
 * and the background.
 */
using UnityEngine;

public class DynamicWindowTwoLabelButton : DynamicWindowDefaultButton
{
    public override void Initialize(float maxWidth, float maxHeight, int baseDepth, string text, string layout, string style, string[] options, DynamicWindow window)
    {
        base.Initialize(maxWidth, maxHeight, baseDepth, "", layout, style, options, window);
        // Split always returns at least one element, so the first label is always set. Text
        // without '|' fills only Label1, and any parts after the second are ignored.
        string[] parts = text.Split(new char[] { '|' });
        if (parts.Length > 0)
        {
            UILabel firstLabel = null;
            Transform firstTransform = transform.Find("Label1");
            if (firstTransform != null)
            {
                firstLabel = firstTransform.GetComponent<UILabel>();
                if (firstLabel != null)
                {
                    firstLabel.text = parts[0];
                    firstLabel.depth = (baseDepth + 2);
                }
            }
        }
        if (parts.Length > 1)
        {
            UILabel secondLabel = null;
            Transform secondTransform = transform.Find("Label2");
            if (secondTransform != null)
            {
                secondLabel = secondTransform.GetComponent<UILabel>();
                if (secondLabel != null)
                {
                    secondLabel.text = parts[1];
                    secondLabel.depth = (baseDepth + 2);
                    secondLabel.maxLineWidth = (int)maxWidth;
                    // The height limit shrinks as the label sits lower: maxHeight 100 with local y
                    // -20 gives 80.
                    secondLabel.maxLineHeight = (int)(maxHeight + secondLabel.transform.localPosition.y);
                    if (layout == "TextTwoColumn")
                    {
                        // Moves Label2 right to x equal to the truncated maxWidth (200.7 gives
                        // 200), keeping y and z.
                        secondLabel.transform.localPosition = new Vector3(secondLabel.maxLineWidth, secondLabel.transform.localPosition.y, secondLabel.transform.localPosition.z);
                    }
                }
            }
        }
        if (style == "faded")
        {
            // The faded style keeps each color's RGB and only replaces its alpha: 0.85 for the
            // enabled button colors and 0.75 for the background sprite.
            UIButtonColor[] buttonColors = GetComponents<UIButtonColor>();
            for (int index = 0; index < buttonColors.Length; index++)
            {
                UIButtonColor buttonColor;
                buttonColor = buttonColors[index];
                buttonColor.enabledColor = (new Color(buttonColor.enabledColor.r, buttonColor.enabledColor.g, buttonColor.enabledColor.b, 0.85f));
            }
            Transform background = transform.Find("Background");
            if (background != null)
            {
                UISprite sprite = background.GetComponent<UISprite>();
                sprite.color = (new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.75f));
            }
        }
    }
}

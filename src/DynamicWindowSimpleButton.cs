/*
 * Configures a button in a dynamic window: resizes the Background child, layers depths upward from
 * root to background to label, scales the Label child by the background's resize ratio, and maps
 * the background keyword to a pressed or disabled state.
 */
using UnityEngine;

public class DynamicWindowSimpleButton : DynamicWindowDefaultButton
{
	private const string LABEL_DEFAULT_TEXT = "";

	public override void Initialize(float nWidth, float nHeight, int nDepth,
		string sText, string sIcon, string sBackground,
		string[] args, DynamicWindow window)
	{
		UIWidget background = transform.Find("Background").gameObject.GetComponent<UIWidget>();
		// Original size is saved before resizing for the label scaling below; zero width or height
		// leaves that dimension unchanged.
		int backgroundWidth = background.width;
		if (nWidth != 0f)
		{
			background.width = (int)nWidth;
		}
		int backgroundHeight = background.height;
		if (nHeight != 0f)
		{
			background.height = (int)nHeight;
		}
		background.depth = nDepth + 1;
		UIWidget wgt = GetComponent<UIWidget>();
		if (wgt != null)
		{
			wgt.depth = nDepth;
		}
		UILabel target = null;
		Transform trans = transform.Find("Label");
		if (trans != null)
		{
			target = trans.GetComponent<UILabel>();
			target.text = (sText != null ? sText : LABEL_DEFAULT_TEXT);
			target.depth = nDepth + 2;

			if (nWidth != 0f)
			{
				// Example: a 100-wide background resized to 200 turns a 60-wide label into 120.
				target.width = (int)((float)nWidth * (float)target.width / backgroundWidth);
			}
			if (nHeight != 0f)
			{
				target.height = (int)((float)nHeight * (float)target.height / backgroundHeight);
			}
			target.transform.localPosition = new Vector3(background.localPosition.x, background.localPosition.y, background.localPosition.z);
		}
		
		// Atlas component
		UIImageButton component = GetComponent<UIImageButton>();
		if (component != null)
		{
			// Any other value, including null, leaves the button state untouched.
			if (sBackground == "pressed")
			{
				component.isPressed = true;
			}
			else if (sBackground == "disabled")
			{
				component.isEnabled = false;
			}
		}
	}
}

/*
 * Shows a block of text inside a clipped panel and scrolls it one whole line at a time. Initialize
 * sizes the panel, scroll bar and label, picks the style and font, and routes the label's scroll
 * events to OnScroll. On its first frame, Update measures the label to count lines and shows the
 * scroll bar only when the text overflows the view. After that, each frame turns the scroll bar
 * fraction into a line index and moves the label when that index changes. Initialize must run
 * before the first Update, which reads label.
 */
using System;
using UnityEngine;

public class DynamicWindowScrollableLabel : MonoBehaviour
{
	private bool initialized;

	private int viewHeight;

	private UIScrollBar scrollBar;

	private UILabel label;

	private int totalLines;

	private int visibleLines;

	private float lineHeight;

	private int scrollLine;

	private int fontSize = 20;

	public void OnScroll(GameObject sender, float delta)
	{
		// The wheel delta is subtracted and the result clamped, so the fraction stays in 0..1 at
		// both ends.
		scrollBar.KEJLIDGLCDP = Mathf.Clamp01(scrollBar.KEJLIDGLCDP - delta);
	}

	public void Initialize(DynamicWindow window, float width, float height, string text, string fontName, float fontSize, UIWidget.PivotPoint pivot, bool outline, int depth, string fontStyle)
	{
		UIPanel component = GetComponent<UIPanel>();
		component.AKABIDONMBL = new Vector4(width / 2f, (0f - height) / 2f, width, height);
		component.CJELCCCGCCD = window.GetComponent<UIPanel>().CJELCCCGCCD + 1;
		Transform transform = base.transform.Find("Scroll Bar");
		transform.localPosition = new Vector3(width - 15f, 0f, 0f);
		transform.gameObject.GetComponent<UIWidget>().NJNOBHMINPM = (int)height;
		transform.gameObject.GetComponent<UIWidget>().AJFFKOGEENE = 20;
		scrollBar = GetComponentInChildren<UIScrollBar>();
		transform.gameObject.SetActive(value: false);
		Transform transform2 = base.transform.Find("Label");
		label = transform2.GetComponent<UILabel>();
		label.GBHBIODJFCD = text;
		if (label.DBONIAGGJME.DDDADMMPDLF)
		{
			// The font test uses the label's current font, before any fontName swap further down;
			// for example, 20 becomes 15.
			fontSize *= 0.75f;
		}
		this.fontSize = (int)fontSize;
		viewHeight = (int)height;
		UIEventListener uIEventListener = transform2.GetComponent<UIEventListener>();
		if (!uIEventListener)
		{
			uIEventListener = transform2.gameObject.AddComponent<UIEventListener>();
		}
		uIEventListener.onScroll = OnScroll;
		if (fontStyle == "bold")
		{
			label.CNGOOOJNCKG = FontStyle.Bold;
		}
		else if (fontStyle == "italic")
		{
			label.CNGOOOJNCKG = FontStyle.Italic;
		}
		else if (fontStyle == "boldanditalic")
		{
			label.CNGOOOJNCKG = FontStyle.BoldAndItalic;
		}
		if (fontName != null && fontName != "")
		{
			UIFont[] fontLibrary = window.FontLibrary;
			// There is no break, so the last font with a matching name wins; with no match the
			// font stays unchanged.
			foreach (UIFont uIFont in fontLibrary)
			{
				if (uIFont.name == fontName)
				{
					label.DBONIAGGJME = uIFont;
				}
			}
		}
		label.NOFMIPKAAKE = (int)fontSize;
		// Leaves 30 units free for the scroll bar, which sits 15 units in from the right edge.
		label.AJFFKOGEENE = (int)(width - 30f);
		label.CJELCCCGCCD = depth + 1;
		if (outline)
		{
			label.JGLEDDFLAEH = UILabel.KJHCGIDFAFF.Outline;
		}
	}

	private void Update()
	{
		if (!initialized)
		{
			initialized = true;
			Transform transform = base.transform.Find("Scroll Bar");
			// Measured on the first frame rather than in Initialize. For example, MEJHAGDCJDL 4
			// plus font size 20 gives a 24-unit line, so a 240-high label has 10 lines and a
			// 120-high view shows 5.
			float num = (float)label.MEJHAGDCJDL + (float)fontSize;
			totalLines = (int)((float)label.NJNOBHMINPM / num);
			lineHeight = num;
			visibleLines = (int)((float)viewHeight / num);
			if (totalLines <= visibleLines)
			{
				transform.gameObject.SetActive(value: false);
			}
			else
			{
				UpdateWindow();
				transform.gameObject.SetActive(value: true);
				if (totalLines == 0)
				{
					scrollBar.NEGNMDFLNOM = 1f;
				}
				else
				{
					scrollBar.NEGNMDFLNOM = Mathf.Min(1f, Mathf.Max(0f, (float)visibleLines / (float)totalLines));
				}
				scrollBar.KEJLIDGLCDP = 0f;
			}
		}
		int num2 = Math.Max(0, totalLines - visibleLines);
		// With 10 lines and 5 visible, 5 lines can scroll; a fraction of 0.5 gives floor(2.5) = 2.
		int num3 = (int)Math.Floor(scrollBar.KEJLIDGLCDP * (float)num2);
		if (num3 != scrollLine)
		{
			scrollLine = num3;
			UpdateWindow();
		}
	}

	private void UpdateWindow()
	{
		// Shifts the label up by whole lines, so line scrollLine sits at the top of the view.
		label.transform.localPosition = new Vector3(0f, (float)scrollLine * lineHeight, 0f);
	}
}

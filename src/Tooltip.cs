/*
 * Shows a tooltip near the mouse. The static ShowText and ShowItemText calls hide every registered
 * tooltip, pick one by name and pass it the text. SetText sizes the background around the labels,
 * places the tooltip next to the cursor, keeps it within the screen and sets mTarget to 1 to show
 * or 0 to hide. Update then eases mCurrent toward mTarget each frame to fade and, optionally,
 * scale the widgets. Awake and OnDestroy keep the static default and instance registry current,
 * based on whether the object's name contains "Default".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Tooltip that can follow the mouse and keeps itself within the screen.
/// </summary>

public class Tooltip : MonoBehaviour
{
	public class TooltipHint
	{
		public int mouseButton;

		public KeyCode keyCode;

		public bool isMouse;

		public string description;

		public static TooltipHint KeyCodeHint(KeyCode key, string description)
		{
			return new TooltipHint { keyCode = key, isMouse = false, description = description };
		}

		public static TooltipHint MouseHint(int mouseButton, string description)
		{
			return new TooltipHint { mouseButton = mouseButton, isMouse = true, description = description };
		}
	}

	public static Tooltip mDefaultTooltip;

	/// <summary>
	/// Shared by all scenes and filled in Awake order, so GetTooltipInstance returns the earliest
	/// registered match.
	/// </summary>
	public static List<Tooltip> mInstances = new List<Tooltip>();

	public Camera uiCamera;

	public UILabel text;

	public UILabel titleText;

	public UISprite background;

	public bool fixedPosition;

	public float appearSpeed = 10f;

	public bool scalingTransitions = true;

	public float bgAlpha = 1f;

	public string keySprite = "keyboard_key_icon";

	public string[] mouseSprites = new string[2] { "mouse_left_click_icon", "mouse_right_click_icon" };

	public float keyHintLineHeight = 25f;

	private List<UIWidget> activeKeyHintSprites = new List<UIWidget>();

	public UIFont keyHintFont;

	private Transform mTrans;

	/// <summary>
	/// Visibility goal set by SetText: 1 shows and 0 hides; mCurrent follows it in Update.
	/// </summary>
	private float mTarget;

	private float mCurrent;

	private Vector3 mPos;

	private Vector3 mSize;

	private UIWidget[] mWidgets;

	private static string source;

	public static string CurrentKey => source;

	private void Update()
	{
		if ((double)mCurrent != (double)mTarget)
		{
			mCurrent = Mathf.Lerp(mCurrent, mTarget, Time.deltaTime * appearSpeed);
			// Lerp only approaches the target, so values within 0.001 snap to it and the animation
			// ends.
			if ((double)Mathf.Abs(mCurrent - mTarget) < 0.001)
			{
				mCurrent = mTarget;
			}
			// Squaring eases the fade, e.g. mCurrent 0.5 gives alpha 0.25.
			SetAlpha((float)mCurrent * (float)mCurrent);
			if (scalingTransitions)
			{
				Vector3 b = mSize * 0.25f;
				b.y = 0f - b.y;
				// At mCurrent 0 the scale is 1.5 and the start point is offset by a quarter of the
				// size (left and up), shrinking to scale 1 at mPos when mCurrent is 1; at 0.5 the
				// scale is 1.25.
				Vector3 a = Vector3.one * (1.5f - (float)mCurrent * 0.5f);
				Vector3 localPosition = Vector3.Lerp(mPos - b, mPos, (float)mCurrent);
				mTrans.localPosition = localPosition;
				mTrans.localScale = a;
			}
		}
	}

	private void Awake()
	{
		if (((UnityEngine.Object)base.gameObject).name.Contains("Default"))
		{
			mDefaultTooltip = this;
		}
		else
		{
			mInstances.Add(this);
		}
	}

	public static void ClearTooltip()
	{
		if ((UnityEngine.Object)mDefaultTooltip != (UnityEngine.Object)null)
		{
			mDefaultTooltip.SetText(null);
		}
		foreach (Tooltip mInstance in mInstances)
		{
			mInstance.SetText(null);
		}
	}

	private void SetText(string newText, string actionType = "", TooltipHint[] keyHints = null)
	{
		// Null or empty text, or a missing label, goes to the hide branch below.
		if ((UnityEngine.Object)text != (UnityEngine.Object)null && !string.IsNullOrEmpty(newText))
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			int num = 0;
			mTarget = 1f;
			if ((UnityEngine.Object)text != (UnityEngine.Object)null)
			{
				text.GBHBIODJFCD = newText;
			}
			if ((UnityEngine.Object)background != (UnityEngine.Object)null)
			{
				mSize = (Vector3)text.LPLCIINLDLF;
				if ((UnityEngine.Object)titleText != (UnityEngine.Object)null)
				{
					// The title sits above the text with a 4-unit gap, so the heights add while
					// the width is the larger of the two, e.g. text 100x20 and title 80x18 give
					// 100x42.
					mSize = (Vector3)new Vector2(Mathf.Max(mSize.x, titleText.LPLCIINLDLF.x), mSize.y + titleText.LPLCIINLDLF.y + 4f);
				}
				mSize.x += background.CLHDKGPJIHG.x * 2f;
				mSize.y += background.CLHDKGPJIHG.y * 2f + 4f;
				mSize.z = 1f;
				mSize.y += num * keyHintLineHeight;
				mSize.x += 25f;
				// Continuing the example with CLHDKGPJIHG (5,5): the width is 110 + 25 = 135,
				// raised to the 150 minimum, and the height is 42 + 10 + 4 = 56.
				mSize.x = Mathf.Max(mSize.x, 150f);
				// Other tooltips centre their labels at half the width, with the text one title
				// height plus 4 below the title.
				if (actionType != "ActionTooltip")
				{
					if ((UnityEngine.Object)titleText != (UnityEngine.Object)null)
					{
						((Component)titleText).transform.localPosition = new Vector3(Mathf.Floor(mSize.x / 2f), ((Component)titleText).transform.localPosition.y, ((Component)titleText).transform.localPosition.z);
						((Component)text).transform.localPosition = new Vector3(Mathf.Floor(mSize.x / 2f), ((Component)titleText).transform.localPosition.y - titleText.LPLCIINLDLF.y - 4f, ((Component)text).transform.localPosition.z);
					}
					else
					{
						((Component)text).transform.localPosition = new Vector3(Mathf.Floor(mSize.x / 2f), ((Component)text).transform.localPosition.y, ((Component)text).transform.localPosition.z);
					}
				}
				background.AJFFKOGEENE = (int)mSize.x;
				background.NJNOBHMINPM = (int)mSize.y;
			}
			if ((UnityEngine.Object)uiCamera == (UnityEngine.Object)null)
			{
				uiCamera = CameraLookup.FindCameraForLayer(((Component)this).gameObject.layer);
			}
			if (!fixedPosition && (UnityEngine.Object)uiCamera != (UnityEngine.Object)null)
			{
				// Starts 20 pixels below the cursor, converted to a 0–1 viewport fraction.
				mPos = new Vector3(Mathf.Floor(UnityEngine.Input.mousePosition.x), Mathf.Floor(UnityEngine.Input.mousePosition.y - 20f));
				mPos.x = Mathf.Clamp01(mPos.x / (float)Screen.width);
				mPos.y = Mathf.Clamp01(mPos.y / (float)Screen.height);
				float num2 = uiCamera.orthographicSize / mTrans.parent.lossyScale.y;
				float num3 = (float)Screen.height * 0.5f / num2;
				// num3 is screen pixels per local unit, so this is the tooltip's size as a screen
				// fraction, e.g. 150 wide on 1920 at num3 = 1 gives 0.078, so a cursor at x 0.99
				// is pulled back to 0.922.
				Vector2 vector = new Vector2(num3 * mSize.x / (float)Screen.width, num3 * mSize.y / (float)Screen.height);
				mPos.x = Mathf.Min(mPos.x, 1f - vector.x);
				mPos.y = Mathf.Max(mPos.y, vector.y);
				mTrans.position = uiCamera.ViewportToWorldPoint(mPos);
				// The local position is read back so it can be rounded to whole units and set to z
				// -5; it also becomes the resting point Update animates toward.
				mPos = mTrans.localPosition;
				mPos.x = Mathf.Round(mPos.x);
				mPos.y = Mathf.Round(mPos.y);
				mPos.z = -5f;
				mTrans.localPosition = mPos;
			}
		}
		else
		{
			mTarget = 0f;
			foreach (UIWidget activeKeyHintSprite in activeKeyHintSprites)
			{
				UnityEngine.Object.Destroy(((Component)activeKeyHintSprite).gameObject);
			}
			activeKeyHintSprites.Clear();
		}
	}

	private void OnDestroy()
	{
		if (((UnityEngine.Object)base.gameObject).name.Contains("Default"))
		{
			mDefaultTooltip = null;
		}
		else
		{
			mInstances.Remove(this);
		}
	}

	private void Start()
	{
		mTrans = transform;
		mWidgets = GetComponentsInChildren<UIWidget>();
		mPos = mTrans.localPosition;
		mSize = (Vector3)background.LPLCIINLDLF;
		if ((UnityEngine.Object)uiCamera == (UnityEngine.Object)null)
		{
			uiCamera = CameraLookup.FindCameraForLayer(((Component)this).gameObject.layer);
		}
		((Component)this).gameObject.SetActive(value: true);
		SetAlpha(0f);
	}

	private static Tooltip GetTooltipInstance(string actionType)
	{
		// Substring test: an actionType such as "ItemTooltip" matches any instance whose name
		// occurs inside it.
		Tooltip tooltip = System.Linq.Enumerable.FirstOrDefault(mInstances, (Tooltip s) => actionType.Contains(((Component)s).gameObject.name));
		if ((UnityEngine.Object)tooltip == (UnityEngine.Object)null)
		{
			tooltip = mDefaultTooltip;
		}
		return tooltip;
	}

	private void SetText(string title, string text, string actionType = "", TooltipHint[] keyHints = null)
	{
		if ((UnityEngine.Object)titleText != (UnityEngine.Object)null)
		{
			titleText.GBHBIODJFCD = title;
		}
		SetText(text, actionType, keyHints);
	}

	public static void ShowItemText(string title, string text, TooltipHint[] keyHints = null)
	{
		string text2 = "ItemTooltip";
		// While the context menu panel is active, only an empty title gets past this check to
		// clear the tooltip; null still returns here.
		if (title != "" && ((Component)GameObjectSingleton<ApplicationController>.Instance.GameUI.ContextMenuPanel).gameObject.activeInHierarchy)
		{
			return;
		}
		ClearTooltip();
		if (title != null && title != "")
		{
			Tooltip tooltipInstance = GetTooltipInstance(text2);
			if ((UnityEngine.Object)tooltipInstance != (UnityEngine.Object)null)
			{
				tooltipInstance.SetText(title, text, text2, keyHints);
			}
		}
		// Set even when nothing is shown, so CurrentKey reports the last requested kind.
		source = text2;
	}

	public static void ShowText(string text, string actionType = "", TooltipHint[] keyHints = null)
	{
		if (text != "" && ((Component)GameObjectSingleton<ApplicationController>.Instance.GameUI.ContextMenuPanel).gameObject.activeInHierarchy)
		{
			return;
		}
		ClearTooltip();
		if (text != null && text != "")
		{
			Tooltip tooltipInstance = GetTooltipInstance(actionType);
			if ((UnityEngine.Object)tooltipInstance != (UnityEngine.Object)null)
			{
				tooltipInstance.SetText(text, actionType, keyHints);
			}
		}
		// Records the requested action type whether or not a tooltip was found.
		source = actionType;
	}

	private void SetAlpha(float val)
	{
		for (int i = 0; i < mWidgets.Length; i++)
		{
			UIWidget uIWidget = mWidgets[i];
			float a = val;
			if ((UnityEngine.Object)uIWidget == (UnityEngine.Object)background)
			{
				// The background never exceeds bgAlpha, e.g. val 1 with bgAlpha 0.8 gives 0.8.
				a = Mathf.Min(val, bgAlpha);
			}
			Color gMGOMJKAHPE = uIWidget.GMGOMJKAHPE;
			gMGOMJKAHPE.a = a;
			uIWidget.GMGOMJKAHPE = gMGOMJKAHPE;
		}
	}
}

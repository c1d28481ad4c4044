using UnityEngine;

/// <summary>
/// Simple tooltip that becomes visible after cursor hovers over a specific widget for the set amount of time.
/// </summary>

[AddComponentMenu("NGUI/UI/Tooltip")]
public class UITooltip : MonoBehaviour
{
	protected static UITooltip Instance;

	/// <summary>
	/// The camera used to draw this tooltip.
	/// </summary>
	public Camera uiCamera;

	/// <summary>
	/// Label used for the text of the tooltip.
	/// </summary>
	public UILabel text;

	/// <summary>
	/// Optional component that will be made active when the tooltip is shown.
	/// Content of the tooltip can be something other than a label if this object has other widgets.
	/// </summary>
	public GameObject tooltipRoot;

	/// <summary>
	/// Optional widget used to determine how to tooltip is laid out.
	/// </summary>
	public UISprite background;

	/// <summary>
	/// Speed at which the tooltip's alpha changes (appears / disappears).
	/// </summary>
	public float appearSpeed = 10f;

	/// <summary>
	/// Whether the tooltip will make scaling transitions when appearing and disappearing.
	/// </summary>
	public bool scalingTransitions = true;

	protected GameObject target;
	protected Transform cachedTransform;
	protected float targetAlpha = 0f;
	protected float currentAlpha = 0f;
	protected Vector3 anchorPosition;
	protected Vector3 tooltipSize = Vector3.zero;
	protected UIWidget[] childWidgets;

	/// <summary>
	/// Whether the tooltip is currently visible.
	/// </summary>

	public static bool IsVisible { get { return (Instance != null && Instance.targetAlpha == 1f); } }

	/// <summary>
	/// Only the most recently awoken instance is used by the static methods.
	/// </summary>
	void Awake () { Instance = this; }
	void OnDestroy () { Instance = null; }

	/// <summary>
	/// Initial alpha value -- as if the tooltip was hidden.
	/// </summary>

	protected virtual void Start ()
	{
		cachedTransform = transform;
		childWidgets = GetComponentsInChildren<UIWidget>();
		anchorPosition = cachedTransform.localPosition;

		if (uiCamera == null) uiCamera = CameraLookup.FindCameraForLayer(gameObject.layer);
		SetAlpha(0f);
	}

	/// <summary>
	/// Update the tooltip's alpha and scale.
	/// </summary>

	protected virtual void Update ()
	{
		// Losing hover on the shown target starts the fade-out, so the tooltip hides without Hide
		// being called. When target is null and nothing is hovered, this does nothing.
		if (target != UICamera.hoveredObject)	{ target = null; targetAlpha = 0f; }

		if (currentAlpha != targetAlpha)
		{
			currentAlpha = Mathf.Lerp(currentAlpha, targetAlpha, RealTime.UnscaledDeltaTime * appearSpeed);
			// Lerp only approaches its goal, so alpha snaps once it is within 0.001. Without the
			// snap, currentAlpha != targetAlpha stays true and this block runs every frame.
			if (Mathf.Abs(currentAlpha - targetAlpha) < 0.001f) currentAlpha = targetAlpha;
			// Squaring the alpha makes the fade non-linear, e.g. 0.5 gives 0.25.
			SetAlpha(currentAlpha * currentAlpha);

			if (scalingTransitions)
			{
				Vector3 offset = tooltipSize * 0.25f;
				// The offset is negated on y because the tooltip extends downward from its anchor.
				offset.y = -offset.y;
				// Scale runs from 1.5 at alpha 0 down to 1 at alpha 1. At alpha 0.5 it is 1.25.
				Vector3 size = Vector3.one * (1.5f - currentAlpha * 0.5f);
				Vector3 pos = Vector3.Lerp(anchorPosition - offset, anchorPosition, currentAlpha);
				cachedTransform.localPosition = pos;
				cachedTransform.localScale = size;
			}
		}
	}

	/// <summary>
	/// Set the alpha of all UIWidgets on this object to the specified value.
	/// </summary>

	protected virtual void SetAlpha (float val)
	{
		for (int i = 0, imax = childWidgets.Length; i < imax; ++i)
		{
			UIWidget w = childWidgets[i];
			Color c = w.color;
			c.a = val;
			w.color = c;
		}
	}

	/// <summary>
	/// Show a tooltip using the specified text.
	/// </summary>

	[System.Obsolete("Use UITooltip.Show instead")]
	public static void ShowText (string tip) { Show(tip); }

	/// <summary>
	/// Set the tooltip text and place it under the mouse.
	/// </summary>

	protected virtual void SetText (string tooltipText)
	{
		if (text != null && !string.IsNullOrEmpty(tooltipText))
		{
			targetAlpha = 1f;
			target = UICamera.hoveredObject;

			text.text = tooltipText;
			anchorPosition = UICamera.lastEventPosition;

			Transform underlay = text.transform;
			Vector3 textPos = underlay.localPosition;
			Vector3 textScale = underlay.localScale;

			tooltipSize = text.relativeSize;
			tooltipSize.x *= textScale.x;
			tooltipSize.y *= textScale.y;

			if (background != null)
			{
				Vector4 bgPadding = background.border;

				// This widens the text size by both border sides plus the text's inset past the
				// left border on each side. With a border of 4, text x at 10 and a text width of
				// 100, the width is 100 + 8 + 12 = 120.
				tooltipSize.x += bgPadding.x + bgPadding.z + (textPos.x - bgPadding.x) * 2f;
				// Text y is negative below the anchor, so its inset is -textPos.y.
				tooltipSize.y += bgPadding.y + bgPadding.w + (-textPos.y - bgPadding.y) * 2f;

				// Update the background sprite
				background.width = Mathf.RoundToInt(tooltipSize.x);
				background.height = Mathf.RoundToInt(tooltipSize.y);
			}

			if (uiCamera != null)
			{
				// Since the screen can be of different than expected size, we want to convert
				// mouse coordinates to view space, then convert that to world position based on the
				// constraints of the camera that we're using. Since this tooltip is hoovered over,
				// the mouse is pretty close, so we can use that as a marker.
				anchorPosition.x = Mathf.Clamp01(anchorPosition.x / Screen.width);
				// The anchor becomes a viewport fraction in 0..1. The clamp keeps a pointer
				// outside the screen inside the camera's view.
				anchorPosition.y = Mathf.Clamp01(anchorPosition.y / Screen.height);

				// Calculate the viewport size at the hovered position
				float size = uiCamera.orthographicSize / cachedTransform.parent.lossyScale.y;
				// Pixels per world unit at the tooltip's parent scale. The tooltip size is then
				// turned into viewport units with it.
				float ratio = (Screen.height * 0.5f) / size;
				Vector2 viewSize = new Vector2(ratio * tooltipSize.x / Screen.width, ratio * tooltipSize.y / Screen.height);

				// The tooltip should be in view, so we can just use it as a measuring stick for the constraints
				anchorPosition.x = Mathf.Min(anchorPosition.x, 1f - viewSize.x);
				// The anchor is the top-left corner. The tooltip may go at most 1 - width from the
				// left, and must be at least its height above the bottom.
				anchorPosition.y = Mathf.Max(anchorPosition.y, viewSize.y);

				// The tooltip will be using a different camera, so we need to convert coordinates
				cachedTransform.position = uiCamera.ViewportToWorldPoint(anchorPosition);
				// The position is read back in local space and rounded to whole units. The scale
				// transition in Update uses this as its resting position.
				anchorPosition = cachedTransform.localPosition;
				anchorPosition.x = Mathf.Round(anchorPosition.x);
				anchorPosition.y = Mathf.Round(anchorPosition.y);
			}
			else
			{
				// Validate the position
				if (anchorPosition.x + tooltipSize.x > Screen.width) anchorPosition.x = Screen.width - tooltipSize.x;
				// With no camera, the screen is treated as pixel space with a top-left anchor.
				if (anchorPosition.y - tooltipSize.y < 0f) anchorPosition.y = tooltipSize.y;

				// Simple calculation that assumes that the camera is of fixed size
				anchorPosition.x -= Screen.width * 0.5f;
				// This shifts from screen-corner origin to a centred origin.
				anchorPosition.y -= Screen.height * 0.5f;
			}

			// Update the current local position
			cachedTransform.localPosition = anchorPosition;

			// Update the anchors
			if (tooltipRoot != null)
			{
				// Anchored children are laid out again for the new size and position.
				tooltipRoot.BroadcastMessage("UpdateAnchors");
			}
			else
			{
				text.BroadcastMessage("UpdateAnchors");
			}
		}
		else
		{
			// Null or empty text hides the tooltip instead of showing an empty one. A missing
			// label also hides it.
			target = null;
			targetAlpha = 0f;
		}
	}

	/// <summary>
	/// Show a tooltip using the specified text.
	/// </summary>

	static public void Show (string text)
	{
		if (Instance != null)
		{
			Instance.SetText(text);
		}
	}

	/// <summary>
	/// Hide the tooltip.
	/// </summary>

	static public void Hide ()
	{
		if (Instance != null)
		{
			Instance.target = null;
			Instance.targetAlpha = 0f;
		}
	}
}

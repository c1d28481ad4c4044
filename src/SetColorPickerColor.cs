/*
 * Copies the value of UIColorPicker.current onto the UIWidget on this GameObject through
 * parameterless public methods that can be wired up as callbacks. Each method looks up the widget
 * on its first call and caches it. If no picker is current, the method does nothing. Methods named
 * Apply... pass the value to SetColor, and the rest assign the color property directly.
 */
using UnityEngine;

/// <summary>
/// Example script showing how UIColorPicker's quick callbacks can be used
/// </summary>

[RequireComponent(typeof(UIWidget))]
public class SetColorPickerColor : MonoBehaviour
{
    /// <summary>
    /// NonSerialized keeps this cache out of Unity's saved data, so it is filled at runtime by
    /// GetComponent. RequireComponent keeps a UIWidget on the same GameObject for that lookup to
    /// find.
    /// </summary>
    [System.NonSerialized]
    UIWidget widget;

    /// <summary>
    /// The first call fills the cache and later calls reuse it. A null UIColorPicker.current leaves
    /// the widget's color unchanged rather than failing.
    /// </summary>
    public void ApplyCurrentColor()
	{   if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null)  { widget.SetColor( UIColorPicker.current.value); }
	}

    public void ApplyPickerColor()
	{   if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null)  { widget.SetColor( UIColorPicker.current.value); }
	}

	public void ApplySelectedColor  () { if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null) widget.SetColor( UIColorPicker.current.value);
	}

    /// <summary>
    /// This writes widget.color directly instead of going through SetColor, as every method here
    /// whose name does not start with Apply does.
    /// </summary>
    public void AssignCurrentColor()
	{   if (widget == null) widget = GetComponent<UIWidget>(); if (UIColorPicker.current != null) widget.color = UIColorPicker.current.value;
	}

	public void CopyCurrentColor    () { if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null) widget.color = UIColorPicker.current.value;
	}

    public void TakeCurrentColor()
	{   if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null) widget.color = UIColorPicker.current.value;
	}

	public void SetToCurrent	() { if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null) widget.color = UIColorPicker.current.value;
	}

	public void ReadCurrentColor	() { if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null) widget.color = UIColorPicker.current.value;
	}

    public void ApplyChosenColor()
	{   if (widget == null) widget = GetComponent<UIWidget>(); if (UIColorPicker.current != null)  { widget.SetColor( UIColorPicker.current.value); }
	}

	public void UseCurrentColor() { if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null) widget.color = UIColorPicker.current.value;
	}

	public void MatchCurrentColor() { if (widget == null) widget = GetComponent<UIWidget>(); if (UIColorPicker.current != null) widget.color = UIColorPicker.current.value;
	}

    public void ApplyColorFromPicker()
	{   if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null)  { widget.SetColor( UIColorPicker.current.value); }
	}

    public void FollowCurrentColor	() { if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null) { widget.color = UIColorPicker.current.value; }
	}

	public void ApplyColorNow() { if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null) widget.SetColor( UIColorPicker.current.value);
	}

	public void ApplyLatestColor() { if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null) widget.SetColor( UIColorPicker.current.value);
	}

	public void ApplyActiveColor() { if (widget == null) widget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null) widget.SetColor( UIColorPicker.current.value);
	}

	/// <summary>
	/// Like the other direct-assignment methods, this only changes the widget when a picker is
	/// current.
	/// </summary>
	public void PickCurrentColor() { if (widget == null) widget = GetComponent<UIWidget>(); if (UIColorPicker.current != null) widget.color = UIColorPicker.current.value;
	}
}

// Stand-in for NGUI's interactive scripts (buttons, button message, event listener/trigger, toggle, popup list, colour picker, input, progress bar/slider/scroll bar, key navigation, drag bases): they hold their values and answer UICamera's messages by firing their EventDelegate lists and delegates; the pointer drives sliders (by the bar or its thumb), scroll bars and popup lists.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The colours are only held and nothing tints the target, unlike NGUI, which tweens them on hover,
/// press and disable.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color defaultColor = Color.white;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;
    public bool mEnabled = true;

    public Color enabledColor { get { return defaultColor; } set { defaultColor = value; } }

    public bool isEnabled
    {
        get { return enabled && mEnabled; }
        set
        {
            mEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
        }
    }
    // The state the callers set apart from isEnabled (ChatWindow's tab on show): held, the button stays clickable.
    public bool PEJNPNDKKDG { get; set; } = true;
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

/// <summary>
/// With no hover or press handlers nothing scales, unlike NGUI.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;
    public bool Highlight;
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public bool useDisabledSprite = true;
    public bool mEnabled = true;
    public bool isPressed, IsActive, IsSelected, Highlight, Toggled, value;
    protected bool mHovered;

    public bool isEnabled
    {
        get { return enabled && mEnabled; }
        set
        {
            mEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            UpdateImage();
        }
    }
    bool mLit;
    // The state the callers set apart from isEnabled (the minimap's map button while the map is open): shown lit, the
    // button stays clickable.
    public bool PEJNPNDKKDG
    {
        get { return mLit; }
        set
        {
            mLit = value;
            UpdateImage();
        }
    }

    public void UpdateImage()
    {
        if (target == null) target = GetComponentInChildren<UISprite>();
        if (target == null) return;
        string name = !isEnabled ? (useDisabledSprite && !string.IsNullOrEmpty(disabledSprite) ? disabledSprite : normalSprite)
            : (isPressed || IsActive || IsSelected || Highlight || Toggled || value || mLit) ? pressedSprite
            : mHovered ? hoverSprite : normalSprite;
        if (!string.IsNullOrEmpty(name)) target.spriteName = name;
    }

    protected virtual void OnEnable() { UpdateImage(); }
    protected virtual void OnHover(bool isOver) { mHovered = isOver; UpdateImage(); }
    protected virtual void OnPress(bool pressed) { isPressed = pressed; UpdateImage(); }
}

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }
    public static class DNADCGOOLMJ
    {
        public const Trigger OnClick = Trigger.OnClick;
        public const Trigger OnMouseOver = Trigger.OnMouseOver;
        public const Trigger OnMouseOut = Trigger.OnMouseOut;
        public const Trigger OnPress = Trigger.OnPress;
        public const Trigger OnRelease = Trigger.OnRelease;
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    protected virtual void OnHover(bool isOver)
    {
        if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
    }

    protected virtual void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void BDBFFMCPDCA(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    /// <summary>
    /// There is no onDrop, onKey or onDoubleClick, unlike NGUI, so those messages reach no delegate
    /// here.
    /// </summary>
    public VoidDelegate onSubmit, onClick, onDragStart, onDragEnd;
    public BoolDelegate onHover, onPress, onSelect;
    public BDBFFMCPDCA onScroll;
    public VectorDelegate onDrag;

    protected virtual void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
    protected virtual void OnClick() { if (onClick != null) onClick(gameObject); }
    protected virtual void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    protected virtual void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    protected virtual void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    protected virtual void OnScroll(float delta) { if (onScroll != null) onScroll(gameObject, delta); }
    protected virtual void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
    protected virtual void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    protected virtual void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;
    public List<EventDelegate> onHoverOver = new List<EventDelegate>();
    public List<EventDelegate> onHoverOut = new List<EventDelegate>();
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    void Fire(List<EventDelegate> list)
    {
        if (current != null || !enabled) return;
        current = this;
        try { EventDelegate.Execute(list); }
        finally { current = null; }
    }

    protected virtual void OnHover(bool isOver) { Fire(isOver ? onHoverOver : onHoverOut); }
    protected virtual void OnPress(bool pressed) { Fire(pressed ? onPress : onRelease); }
    protected virtual void OnClick() { Fire(onClick); }
    protected virtual void OnSubmit() { Fire(onSubmit); }
}

public class UIToggle : MonoBehaviour
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;
    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    // The older wiring: the state sent to a receiver's function on each change.
    public GameObject eventReceiver;
    public string functionName;
    public bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            if (group == 0 || value || optionCanBeNone || !mStarted) Set(value);
        }
    }

    void Awake() { list.Add(this); }
    void OnDestroy() { list.Remove(this); }
    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive);
    }

    void Set(bool state)
    {
        if (!mStarted) { mIsActive = state; return; }
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (UIToggle t in list.ToArray()) if (t != this && t.group == group) t.Set(false);
        mIsActive = state;
        UIToggle before = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
        }
        finally { current = before; }
    }

    protected virtual void OnClick() { if (enabled) value = !value; }
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            UIPopupList before = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = before; }
        }
    }

    public void Clear() { items.Clear(); }
    public void AddItem(string text) { items.Add(text); }

    GameObject mList;

    // As NGUI: a click opens the list of items below the popup (a labelled row each), a click on a row picks it and
    // closes the list, as does a selection that moves off the popup and its list.
    protected virtual void OnClick()
    {
        if (mList != null)
        {
            Close();
            return;
        }
        mList = CameraLookup.AddChild(gameObject);
        mList.name = "Drop-down List";
        for (int i = 0; i < items.Count; i++)
        {
            string item = items[i];
            GameObject row = CameraLookup.AddChild(mList);
            row.name = item;
            // Rows stand a fixed 20 units apart with 100 by 20 colliders and no background, unlike
            // NGUI, which sizes them from its font and padding.
            row.transform.localPosition = new Vector3(0f, -20f * (i + 1), 0f);
            row.AddComponent<UILabel>().text = item;
            row.AddComponent<BoxCollider>().size = new Vector3(100f, 20f, 1f);
            UIEventListener.Get(row).onClick = go =>
            {
                value = item;
                Close();
            };
        }
    }

    protected virtual void OnSelect(bool selected)
    {
        GameObject now = UICamera.selectedObject;
        if (!selected && (now == null || mList == null || !now.transform.IsChildOf(mList.transform))) Close();
    }

    void Close()
    {
        if (mList != null) Destroy(mList);
        mList = null;
    }
}

public class UIColorPicker : MonoBehaviour
{
    public static UIColorPicker current;
    public Color mValue = Color.white;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public Color value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            UIColorPicker before = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = before; }
        }
    }
}

/// <summary>
/// Text comes only through value, as HostType sets it; unlike NGUI, a selected input here reads no
/// keyboard input.
/// </summary>
public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public static UIInput selection;
    public UILabel label;
    public bool selectAllTextOnFocus = true;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (mValue == value) return;
            mValue = value;
            if (label != null) label.text = value;
            UIInput before = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = before; }
        }
    }
    public string KEJLIDGLCDP { get { return value; } set { this.value = value; } }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value)
            {
                selection = this;
                UICamera.selectedObject = gameObject;
            }
            else if (selection == this)
            {
                selection = null;
                if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
            }
        }
    }
    public bool AAEPEIGPBFP { get { return isSelected; } set { isSelected = value; } }

    public void Submit()
    {
        if (!CameraLookup.GetActive(gameObject)) return;
        UIInput before = current;
        current = this;
        try { EventDelegate.Execute(onSubmit); }
        finally { current = before; }
        gameObject.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
    }

    protected virtual void OnSelect(bool selected)
    {
        if (selected) selection = this;
        else if (selection == this) selection = null;
    }

    void OnDisable() { if (selection == this) isSelected = false; }
}

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public static UIProgressBar current;
    public UIWidget backgroundWidget;
    public UIWidget foregroundWidget;
    public Transform thumb;
    public FillDirection fillDirection = FillDirection.LeftToRight;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public float mValue = 1f;
    public bool isDragging;
    float mGrab;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            // Only the thumb moves; the foreground widget is not resized or filled, unlike NGUI.
            PlaceThumb();
            UIProgressBar before = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = before; }
        }
    }

    bool vertical { get { return fillDirection == FillDirection.BottomToTop || fillDirection == FillDirection.TopToBottom; } }
    bool reversed { get { return fillDirection == FillDirection.RightToLeft || fillDirection == FillDirection.TopToBottom; } }

    // The track the value runs along: the foreground's widget, else the background's, else the bar's own.
    UIWidget track
    {
        get { return foregroundWidget != null ? foregroundWidget : backgroundWidget != null ? backgroundWidget : GetComponent<UIWidget>(); }
    }

    // As NGUI: the thumb, where it has a collider of its own, is grabbed where it stands and dragged by the pointer.
    protected virtual void Start()
    {
        if (thumb != null && thumb != transform && thumb.GetComponent<Collider>() != null)
        {
            UIEventListener listener = UIEventListener.Get(thumb.gameObject);
            listener.onPress += (go, pressed) =>
            {
                isDragging = pressed;
                if (pressed && PointerAlong(out float along)) mGrab = value - PointerValue(along);
            };
            listener.onDrag += (go, delta) =>
            {
                if (PointerAlong(out float along)) value = mGrab + PointerValue(along);
            };
        }
        PlaceThumb();
    }

    // As NGUI: a press or a drag on the bar puts the value where the pointer is along its track.
    protected virtual void OnPress(bool pressed)
    {
        isDragging = pressed;
        if (pressed) ValueFromPointer();
    }
    protected virtual void OnDrag(Vector2 delta) { ValueFromPointer(); }

    void ValueFromPointer()
    {
        if (PointerAlong(out float along)) value = PointerValue(Mathf.Clamp01(along));
    }

    // How far along the track the pointer is, 0 at the start of the fill and 1 at its end.
    bool PointerAlong(out float along)
    {
        UIWidget w = track;
        Camera cam = UICamera.currentCamera;
        along = 0f;
        if (w == null || cam == null) return false;
        Vector3[] corners = w.worldCorners;
        Vector3 min = cam.WorldToScreenPoint(corners[0]), max = cam.WorldToScreenPoint(corners[2]);
        Vector2 p = UICamera.lastEventPosition;
        along = vertical ? (p.y - min.y) / (max.y - min.y) : (p.x - min.x) / (max.x - min.x);
        if (reversed) along = 1f - along;
        return true;
    }

    protected virtual float PointerValue(float along) { return along; }

    // The thumb stands at the value's place along the track.
    void PlaceThumb()
    {
        UIWidget w = track;
        if (thumb == null || w == null) return;
        Vector3[] c = w.worldCorners;
        Vector3 start = vertical ? (c[0] + c[3]) * 0.5f : (c[0] + c[1]) * 0.5f, end = vertical ? (c[1] + c[2]) * 0.5f : (c[3] + c[2]) * 0.5f;
        thumb.position = Vector3.Lerp(start, end, reversed ? 1f - mValue : mValue);
    }
}

public class UISlider : UIProgressBar
{
    public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIScrollBar : UISlider
{
    public float mSize = 1f;

    /// <summary>
    /// The size is only stored, unlike NGUI, which also resizes the foreground to it.
    /// </summary>
    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
    public float NEGNMDFLNOM { get { return barSize; } set { barSize = value; } }
    public float Size { get { return barSize; } set { barSize = value; } }
    public float KEJLIDGLCDP { get { return value; } set { this.value = value; } }
    public float Value { get { return value; } set { this.value = value; } }

    // The thumb's centre follows the pointer: the ends of the track are half a thumb in.
    protected override float PointerValue(float along) { return mSize < 1f ? (along - mSize * 0.5f) / (1f - mSize) : 0f; }
}

public class UIKeyNavigation : MonoBehaviour
{
    public GameObject onUp, onDown, onLeft, onRight, onClick;

    protected virtual void OnEnable() { }

    protected virtual void OnKey(KeyCode key)
    {
        GameObject go = key == KeyCode.UpArrow ? onUp : key == KeyCode.DownArrow ? onDown : key == KeyCode.LeftArrow ? onLeft : key == KeyCode.RightArrow ? onRight : null;
        if (go != null && enabled) UICamera.selectedObject = go;
    }

    protected virtual void OnClick() { if (onClick != null && enabled) UICamera.selectedObject = onClick; }
}

public class UIDraggableCamera : MonoBehaviour
{
    public Vector2 scale = Vector2.one;
    public float scrollWheelFactor;
    public bool isPressed;

    public void Press(bool isPressed) { this.isPressed = isPressed; }

    public void Drag(Vector2 delta)
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(p.x - delta.x * scale.x, p.y - delta.y * scale.y, p.z);
    }

    public void Scroll(float delta) { Drag(new Vector2(0f, delta * scrollWheelFactor)); }
}

public class UIDragDropItem : MonoBehaviour
{
    /// <summary>
    /// The item does not follow the pointer, unlike NGUI, which moves it while it is dragged.
    /// </summary>
    protected virtual void OnDragStart() { }
    protected virtual void OnDragEnd() { OnDragDropRelease(UICamera.hoveredObject); }
    protected virtual void OnDragDropRelease(GameObject surface) { }
}

public class ExampleDragDropSurface : MonoBehaviour
{
    public bool rotatePlacedObject;
}

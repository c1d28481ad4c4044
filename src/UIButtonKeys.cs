using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Button Keys (Legacy)")]
public class UIButtonKeys : UIKeyNavigation
{
    /// <summary>
    /// Each selectOn field holds a target in the older form and is set to null once that target is
    /// copied into the matching inherited field.
    /// </summary>
    public UIButtonKeys selectOnClick;
    public UIButtonKeys selectOnUp;
    public UIButtonKeys selectOnDown;
    public UIButtonKeys selectOnLeft;
    public UIButtonKeys selectOnRight;

    /// <summary>
    /// For each direction, the target's GameObject is copied only when the inherited field is empty
    /// and the old one is set, so existing values are kept; nulling the old field makes later calls
    /// skip it; CameraLookup.SetDirty is called after each copy.
    /// </summary>
    public void Upgrade()
    {
        if (onClick == null && selectOnClick != null)
        {
            onClick = selectOnClick.gameObject;
            selectOnClick = null;
            CameraLookup.SetDirty(this, "last change");
        }

        if (onLeft == null && selectOnLeft != null)
        {
            onLeft = selectOnLeft.gameObject;
            selectOnLeft = null;
            CameraLookup.SetDirty(this, "last change");
        }

        if (onRight == null && selectOnRight != null)
        {
            onRight = selectOnRight.gameObject;
            selectOnRight = null;
            CameraLookup.SetDirty(this, "last change");
        }

        if (onUp == null && selectOnUp != null)
        {
            onUp = selectOnUp.gameObject;
            selectOnUp = null;
            CameraLookup.SetDirty(this, "last change");
        }

        if (onDown == null && selectOnDown != null)
        {
            onDown = selectOnDown.gameObject;
            selectOnDown = null;
            CameraLookup.SetDirty(this, "last change");
        }
    }

    protected override void OnEnable()
    {
        // Upgrade runs before base.OnEnable so the base sees the copied targets.
        Upgrade();
        base.OnEnable();
    }

    public UIButtonKeys() { }
}

/*
 * Sets up a check-box control inside a dynamic window and reports its changes back to that window.
 * Initialize sizes the collider, layers the sprites and label from a given depth, and sets the
 * starting checked state from a value string. It also points each button message in the hierarchy
 * at the host window. OnChecked uses the window and toggle state that Initialize stored, so
 * Initialize must run first.
 */
using UnityEngine;
using System;

public class DynamicWindowCheckButton : MonoBehaviour
{
    public float DefaultWidth = 0f;
    public float DefaultHeight = 35f;
    public bool ResizeSprite = true;
    public bool ResizeCollider = true;
    public float AutoWidthPadding = 40f;
    public float MinWidth = 20f;
    public float MaxWidth = 500f;
    public float MinHeight = 20f;
    public float MaxHeight = 500f;
    public bool resizeLabel = true;

    private DynamicWindow mHostWindow = null;
    private bool mToggled = false;
    public virtual void Initialize(float ww, float hh, int depth, string text, string value, DynamicWindow Window)
    {
        mHostWindow = Window;
        UIToggle button = GetComponent<UIToggle>();
        BoxCollider collider = GetComponent<Collider>() as BoxCollider;

        Transform background = this.transform.Find("Background");
        UILabel labelControl = null;
        Transform label = this.transform.Find("Label");
        if (label != null)
            labelControl = label.GetComponent<UILabel>();

        if (background != null)
            background.GetComponent<UISprite>().depth = depth;
        transform.Find("Checkmark").GetComponent<UISprite>().depth = depth + 1;

        if (labelControl != null)
        {
            labelControl.text = (text != null) ? text : "";
            labelControl.depth = depth + 1;
        }
        else if (ww == 0) ww = DefaultWidth;

        if (hh == 0) hh = DefaultHeight;

        // Clamps into the Min/Max range. For example, a width of 600 becomes 500, and 0 with a
        // label becomes 20.
        float width = Math.Max(MinWidth, Math.Min(MaxWidth, ww));
        float height = Math.Max(MinHeight, Math.Min(MaxHeight, hh));
        if (ResizeCollider)
        {
            collider.size = new Vector3(width, height, 0);
            // Offsetting the center by half the size makes the box extend right and down from the
            // transform's origin.
            collider.center = new Vector3(width / 2f, -height / 2f, -0.5f);
        }

        if (button != null)
        {
            // Any other value, including null, leaves the box unchecked.
            if (value == "pressed")
            {
                button.value = true;
                // Recording the starting state keeps OnChecked from reporting it to the window as
                // a change.
                mToggled = true;
            }
            else
            {
                button.value = false;
            }
        }

        UIButtonMessage[] messages = this.transform.GetComponentsInChildren<UIButtonMessage>();
        foreach (UIButtonMessage message in messages)
        {
            message.target = Window.gameObject;
        }
    }
    public void OnChecked(bool state)
    {
        // Compares against the last known state, so the window is told only on a change
        // from that state.
        if (state != mToggled)
        {
            mToggled = state;
            mHostWindow.OnButtonClicked(gameObject);
        }
    }
}

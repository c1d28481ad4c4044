/*
 * Lays out a toggle button inside a dynamic window and wires up its messages. It clamps the
 * requested width and height to the min and max limits, then sizes the label, background sprite
 * and collider from the result. It picks the starting state by matching value against
 * StateSpritesDefault, then calls UpdateSprite, so the state index must be set before that call.
 */
using System;
using System.Linq;
using UnityEngine;


public partial class DynamicWindowToggleButton : DynamicWindowDefaultButton {

    public override void Initialize(float width, float height, int depth, string label, string actiontype, string value, string[] values, DynamicWindow parent) {



        this.parentWindow = parent;
        var bCol = GetComponent<Collider>() as BoxCollider;

        var spriteTrans = this.transform.Find("Background");


        if (spriteTrans != null) {
            UISprite stateSprite = spriteTrans.GetComponent<UISprite>();
            stateSprite.depth = depth;

        }




        UILabel label1 = null;
        // With a Label child, width can come from the label text; without one, a zero width falls
        // back to MinWidth.
        if (base.transform.Find("Label") != null) {

            label1 = transform.Find("Label").GetComponent<UILabel>();
            if (label1 != null) {
                label1.text = (label != null) ? label : "";
                label1.depth = depth;
                if (resizeLabel && width != 0 && height != 0) {
                    label1.transform.localPosition = new Vector3(width / 2, -height / 2, label1.transform.localPosition.z);
                }
                // Auto-width.. Custom label values only..
                if (DefaultWidth == 0 && width == 0 && label != null && label != "") {
                    width = label1.width + AutoWidthPadding;
                }
            }
        }
        else {
            if (width == 0)  width = MinWidth;
        }
        if (height == 0) height = DefaultHeight;
        // Clamping example: width 500 with MaxWidth 300 gives w = 300; h is clamped the same way.
        float w = Math.Max(MinWidth, Math.Min(MaxWidth, width));
        float h = Math.Max(MinHeight, Math.Min(MaxHeight, height));

        Vector3 thisScale = spriteTrans.localScale;

        // A Selection button gets a square background with side h, and its label is centred
        // vertically.
        if (actiontype == "Selection")
        {
            if (label1 != null) label1.transform.localPosition = new Vector3(label1.transform.localPosition.x, -h / 2, label1.transform.localPosition.z);
            UIWidget widget = spriteTrans.GetComponent<UIWidget>();
            if (widget == null) {
                UnityEngine.Debug.Log("WARNING: Using depreciated NGUI localScale.");
                spriteTrans.localScale = new Vector3(h, h, 1);
            } else {
                widget.height = (int)h;
                widget.width = (int)h;
            }
        }
        else if (ResizeSprite) {
            UIWidget widget = spriteTrans.GetComponent<UIWidget>();
            if (widget == null) {
                UnityEngine.Debug.Log("WARNING: Using depreciated NGUI localScale.");
                spriteTrans.localScale = new Vector3(w, h, 1);
            } else {
                widget.height = (int)h;
                widget.width = (int)w;
            }
        }

        // Center Text
        if (CenterText && label1 != null)
            label1.transform.localPosition = new Vector3(w / 2, label1.transform.localPosition.y, label1.transform.localPosition.z);


        // The collider box spans w by h from the top-left origin, extending right and down, so its
        // centre sits at (w/2, -h/2).
        if (ResizeCollider) {
            bCol.size = new Vector3(w, h, 0);
            bCol.center = new Vector3(w / 2, -(h / 2), -0.5f);
        }
        this.imageButton = GetComponent<UIImageButton>();

        // A value not in StateSpritesDefault leaves currentStateIndex at whatever it already held.
        string str = StateSpritesDefault.FirstOrDefault((string s1) => s1 == value);
        if (str != null) {
            this.currentStateIndex = Array.IndexOf(StateSpritesDefault, str);
        }

        UpdateSprite();

        UIButtonMessage[] componentsInChildren = transform.GetComponentsInChildren<UIButtonMessage>();
        foreach (var button in componentsInChildren) {
            // OnClick messages target this button's own object; every other trigger targets the
            // parent window.
            if (button.trigger == UIButtonMessage.Trigger.OnClick) {
                button.target = base.gameObject;
            }
            else {
                button.target = parent.gameObject;
            }
        }
    }
}

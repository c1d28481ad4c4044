/*
 * Adds two side frames to a dynamic window that slide between positions with a TweenPosition, and
 * remembers per window name whether each frame was left at its tween's end. Initialize caches the
 * widgets, points the handles and close button at the owner window, then restores the saved slide
 * state or, with none, puts both frames at their tween end. PostInit hides side frames that hold
 * no widgets, and OnClose writes the current state back. The saved states sit in a static
 * dictionary shared by every instance, so they outlive the window object that wrote them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DynamicWindowCharacterWindowFrame : DynamicWindowDefaultWindowFrame {

    /// <summary>
    /// Keyed by window name; windows with a null name are never stored or looked up.
    /// </summary>
    private static Dictionary<string, FrameState> frameStates = new Dictionary<string, FrameState>();

    public GameObject LeftFrame;

    public GameObject RightFrame;

    private UIPanel panel;

    private UIWidget leftFrameWidget;

    private UIWidget rightFrameWidget;

    /// <summary>
    /// Absolute x that an expand button's parent returns to on mouse out, undoing the hover nudge.
    /// </summary>
    private float leftCollapsedX = -34f;

    private float rightCollapsedX = 34f;

    private void Start() {
    }

    public override bool IsMouseOverPanel(Vector3 mousePosition) {
        // Each rectangle is centred on localPosition.x and runs from -localPosition.y down by the
        // widget height; e.g. x 100 and width 40 cover x 80 up to but not including 120.
        if (this.FrameWidget != null && mousePosition.x >= this.FrameWidget.transform.localPosition.x - this.FrameWidget.width / 2 && mousePosition.x < this.FrameWidget.transform.localPosition.x + this.FrameWidget.width / 2 && mousePosition.y >= -this.FrameWidget.transform.localPosition.y && mousePosition.y < -this.FrameWidget.transform.localPosition.y + this.FrameWidget.height) {
            return true;
        }
        if (this.leftFrameWidget != null && mousePosition.x >= this.LeftFrame.transform.localPosition.x - this.leftFrameWidget.width / 2 && mousePosition.x < this.LeftFrame.transform.localPosition.x + this.leftFrameWidget.width / 2 && mousePosition.y >= -this.LeftFrame.transform.localPosition.y && mousePosition.y < -this.LeftFrame.transform.localPosition.y + this.leftFrameWidget.height) {
            return true;
        }
        return this.rightFrameWidget != null && mousePosition.x >= this.RightFrame.transform.localPosition.x - this.rightFrameWidget.width / 2 && mousePosition.x < this.RightFrame.transform.localPosition.x + this.rightFrameWidget.width / 2 && mousePosition.y >= -this.RightFrame.transform.localPosition.y && mousePosition.y < -this.RightFrame.transform.localPosition.y + this.rightFrameWidget.height;
    }

    public override void OnClose() {
        if (this.OwnerWindow.WindowName != null) {
            // Only a tweenFactor of exactly 1 counts as at the end, so a frame caught mid-slide is
            // saved as false.
            frameStates[this.OwnerWindow.WindowName] = new FrameState {
                LeftAtEnd = this.LeftFrame.GetComponent<TweenPosition>().tweenFactor == 1f,
                RightAtEnd = this.RightFrame.GetComponent<TweenPosition>().tweenFactor == 1f
            };
        }
    }

    public override void PostInit() {
        // A side frame with no widget under its SubwindowParent child is deactivated.
        if (!this.LeftFrame.transform.Find("SubwindowParent").GetComponentsInChildren<UIWidget>().Any<UIWidget>()) {
            this.LeftFrame.SetActive(false);
        }
        if (!this.RightFrame.transform.Find("SubwindowParent").GetComponentsInChildren<UIWidget>().Any<UIWidget>()) {
            this.RightFrame.SetActive(false);
        }
    }

    public void OnExpandButtonMouseOut(GameObject button) {
        Transform a = button.transform.parent;
        TweenPosition b = null;
        bool g = a == this.LeftFrame.transform;
        if (g) {
            b = this.LeftFrame.GetComponent<TweenPosition>();
        }
        else {
            b = this.RightFrame.GetComponent<TweenPosition>();
        }
        // Hover effects apply only while the tween sits at its start, factor 0.
        if (b.tweenFactor != 0f) {
            return;
        }
        a.localPosition = new Vector3(g ? this.leftCollapsedX : this.rightCollapsedX, a.localPosition.y, 0f);
    }

    public void OnExpandButtonMouseOver(GameObject button) {
        GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonMouseOver((string) null);
        Transform a = button.transform.parent;
        TweenPosition b = null;
        bool g = a == this.LeftFrame.transform;
        if (g) {
            b = this.LeftFrame.GetComponent<TweenPosition>();
        }
        else {
            b = this.RightFrame.GetComponent<TweenPosition>();
        }
        if (b.tweenFactor != 0f) {
            return;
        }
        // The left frame shifts 3 units left and the right frame 3 units right, a nudge that mouse
        // out resets.
        float i = g ? -3f : 3f;
        a.localPosition = new Vector3(a.localPosition.x + i, a.localPosition.y, 0f);
    }

    public override void Initialize(string title, float width, float height, DynamicWindow window) {
        OwnerWindow = window;
        panel = ((Component) window).GetComponent<UIPanel>();
        FrameWidget = ((Component) Frame).GetComponent<UIWidget>();
        leftFrameWidget = ((Component) LeftFrame.transform.Find("LeftFrameSprite")).GetComponent<UIWidget>();
        rightFrameWidget = ((Component) RightFrame.transform.Find("RightFrameSprite")).GetComponent<UIWidget>();
        // Only UIButtonMessage objects named Handle are retargeted to the owner window.
        foreach (UIButtonMessage r in base.transform.GetComponentsInChildren<UIButtonMessage>()) {
            if (r.gameObject.name == "Handle") {
                r.target = window.gameObject;
            }
        }
        Transform a = base.transform.Find("CloseButton");
        if (a != null) {
            a.GetComponentInChildren<UIButtonMessage>().target = window.gameObject;
        }
        FrameState b;
        // With a saved state, only frames saved at their end are moved there, and the rest keep
        // their current tween position. With no name or no entry, both frames are moved to their
        // end.
        if (window.WindowName != null && frameStates.TryGetValue(window.WindowName, out b)) {
            if (b.LeftAtEnd) {
                LeftFrame.GetComponent<TweenPosition>().End();
            }
            if (b.RightAtEnd) {
                RightFrame.GetComponent<TweenPosition>().End();
                return;
            }
        } 
        else {
            LeftFrame.GetComponent<TweenPosition>().End();
            RightFrame.GetComponent<TweenPosition>().End();
        }
    }

    public void OnExpandButtonClicked(GameObject button) {
        TweenPosition a = null;
        if (button.transform.parent == LeftFrame.transform) {
            a = this.LeftFrame.GetComponent<TweenPosition>();
        } else {
            a = this.RightFrame.GetComponent<TweenPosition>();
        }
        // Factor 0 plays forward with the click sound; any other value, including a partial slide,
        // plays in reverse with the close-window sound.
        if (a.tweenFactor == 0f) {
            GameObjectSingleton<ApplicationController>.Instance.PlayOnButtonClick((string) null);
            a.PlayForward();
        } 
        else {
            GameObjectSingleton<ApplicationController>.Instance.PlayOnCloseWindow((string) null);
            a.PlayReverse();
        }
    }

    /// <summary>
    /// Snapshot taken by OnClose and applied by Initialize, one flag per side frame.
    /// </summary>
    private struct FrameState {
        public bool LeftAtEnd;
        public bool RightAtEnd;
    }
}

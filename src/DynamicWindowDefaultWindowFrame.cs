using UnityEngine;
using System;

public class DynamicWindowDefaultWindowFrame : MonoBehaviour
{
    public int TitleBarHeight = 35;
    public int FrameMargin = 10;
    public float CloseButtonOffset = -3;
    public double FrameOffset = -25;

    // If you want the title label centered in the title bar.
    public bool CenterTitle = true;
    // Does this frame have a handle that can be used to resize the frame?
    public bool ResizeHandle = true;

    // Window min width and height.
    public int WindowWidthMin = 200;
    public int WindowHeightMin = 80;

    public UILabel TitleLabel;
    public Transform Frame;
    public UISprite FrameSprite;
    public Transform TitleFrame;

    public Transform Handle;
    public bool LargeFrame;
    public bool FullWindowHandle;

    protected UIWidget FrameWidget;
    private UIWidget handlePanel;
    protected DynamicWindow OwnerWindow;

    private void Start()
    {
    }

	/// <summary>
	/// Called by the library to initialize the frame.
	/// </summary>
	/// <param name='title'>
	/// The title to be displayed in the frame's title bar.
	/// </param>
	/// <param name='width'>
	/// The initial width of the window.
	/// </param>
	/// <param name='height'>
	/// The initial height of the window.
	/// </param>
	/// <param name='window'>
	/// The window.
	/// </param>
    public virtual void Initialize(string title, float width, float height, DynamicWindow window)
    {
        OwnerWindow = window;
        // Width is clamped to WindowWidthMin..1000, so a request of 1200 gives 1000 and a request
        // of 50 gives 200.
        width = Math.Max(WindowWidthMin, Math.Min(1000, width));
        // FrameOffset is added to the requested height before clamping, so with the default -25 a
        // request of 300 gives a frame 275 high; the result still stays between WindowHeightMin
        // and 1000.
        height = Math.Max(WindowHeightMin, Math.Min(1000, height + (float)FrameOffset));
        FrameWidget = Frame.GetComponent<UIWidget>();
        if (FrameWidget != null)
        {
            FrameWidget.width = (int)width;
            FrameWidget.height = (int)height;
        }
        if (FrameSprite != null)
        {
            FrameSprite.width = (int)width;
            FrameSprite.height = (int)height;
        }

        Transform closeButton = transform.Find("CloseButton");
        if (closeButton != null)
        {
            closeButton.localPosition = new Vector3(width + CloseButtonOffset, closeButton.localPosition.y, closeButton.localPosition.z);
            // Close button clicks are sent to the owning window's GameObject.
            closeButton.GetComponentInChildren<UIButtonMessage>().target = window.gameObject;
        }

        if (TitleLabel != null)
        {
            TitleLabel.text = title;
            TitleLabel.width = (int)width;
            if (CenterTitle)
            {
                TitleLabel.transform.localPosition = new Vector3(width / 2, TitleLabel.transform.localPosition.y, TitleLabel.transform.localPosition.z);
            }
        }

        if (Handle != null)
        {
            Handle.localPosition = new Vector3(width / 2, Handle.localPosition.y);
            handlePanel = Handle.GetComponent<UIWidget>();

            if (this.FullWindowHandle)
            {
                handlePanel.width = (int)width;
                handlePanel.height = (int)height;
            }
            else if (ResizeHandle)
            {
                // A large frame's handle spans the width less 15; otherwise it is the width less
                // 240 but never under 156, so a width of 500 gives 260 and a width of 300 gives
                // 156.
                int offset = LargeFrame ? (int)width - 15 : Mathf.Max((int)(width) - 240, 156);
                float extraWidth = 30;    // Amount of space needed beyond title label. Needed for dynamic resizing.
                // This reads TitleLabel unguarded, so a resize handle needs a title label
                // assigned.
                float minWidth = TitleLabel.localSize.x + extraWidth;   // Minimum width.
                // The handle is widened so it never ends short of the title text plus 30 units.
                if (offset < minWidth)
                {
                    offset = (int)minWidth;
                }
                Handle.GetComponent<UIWidget>().width = offset;

                if (TitleFrame != null)
                {
                    var tfSprite = TitleFrame.GetComponent<UISprite>();
                    tfSprite.width = offset;
                    // The title frame sprite takes the handle's height so the two line up.
                    tfSprite.height = handlePanel.height;
                }
            }

            // Handle clicks are also routed to the owning window, which lets it be dragged and
            // raised.
            Handle.GetComponent<UIButtonMessage>().target = window.gameObject;
        }

        if (TitleFrame != null)
        {
            var titleFrameSprite = TitleFrame.GetComponent<UISprite>();

            // The title frame is centred on the window width whether or not a handle exists.
            TitleFrame.transform.localPosition = new Vector3(width / 2, TitleFrame.transform.localPosition.y, TitleFrame.transform.localPosition.z);
        }
    }

    public virtual void PostInit()
    {
    }

    /// <summary>
    /// Application calls this via the library so that its mouse position check function is overridden.
    /// The default behavior is to use the frame and the frame handle to determine if the mouse is over
    /// the titlebar of the window.
    /// </summary>
    /// <param name='position'>
    /// The Mouse Position.
    /// When overriding this function in an inherited frame, return true if the mouse is over
    /// the area we want to treat as the window's titlebar. Your window will be dragable on this
    /// area and will be brought to the front. Return false if the mouse is not over the frame
    /// as defined here.
    /// </param>
    public virtual bool IsMouseOverPanel(Vector3 position)
    {
        if (FrameWidget != null
            && position.x >= FrameWidget.transform.localPosition.x
            && position.x < FrameWidget.transform.localPosition.x + FrameWidget.width
            && position.y >= -FrameWidget.transform.localPosition.y
            && position.y < -FrameWidget.transform.localPosition.y + FrameWidget.height
            )
            return true;

        if (handlePanel != null
            && position.x >= handlePanel.transform.localPosition.x - handlePanel.width / 2
            && position.x < handlePanel.transform.localPosition.x + handlePanel.width / 2
            && position.y >= -handlePanel.transform.localPosition.y
            && position.y < -handlePanel.transform.localPosition.y + handlePanel.height
            )
            return true;

        // As a last check, any hovered widget whose nearest DynamicWindow ancestor is the owner
        // counts as over the panel.
        if (UICamera.hoveredObject != null)
        {
            // The search starts at the parent, so a DynamicWindow on the hovered object itself is
            // not matched.
            var hoveredCheckName = UICamera.hoveredObject.transform.parent;
            DynamicWindow window = null;
            // The loop stops at the first DynamicWindow found, so a window nested inside another
            // only answers for itself.
            while (hoveredCheckName != null && window == null)
            {
                window = hoveredCheckName.GetComponent<DynamicWindow>();
                hoveredCheckName = hoveredCheckName.parent;
            }
            if (window != null && window == OwnerWindow)
            {
                return true;
            }
        }

        return false;
    }

    public virtual void OnClose()
    {
    }
}

/*
 * Tracks the mouse frame by frame. UpdateInfoForCurrentFrame first turns this frame's press and
 * release events into latched held flags. It then measures how far the cursor moved since the last
 * update and adds that movement to a drag offset for each held button. The per-frame flags and the
 * delta stay as they are until the next update, so callers should read the properties after that
 * call in the same frame. ResetCursorPositionInPreviousFrame rebases the stored position so that
 * the next delta is measured only from the current position.
 */
using UnityEngine;

public class MouseInputTracker
{
    /// <summary>
    /// Latched held states: each is set on a press event and cleared on a release event, not polled
    /// directly.
    /// </summary>
    private bool isLeftButtonHeld;
    private bool isRightButtonHeld;
    private bool isMiddleButtonHeld;

    private bool leftPressedThisFrame;
    private bool rightPressedThisFrame;
    private bool middlePressedThisFrame;
    private bool leftReleasedThisFrame;
    private bool rightReleasedThisFrame;
    private bool middleReleasedThisFrame;

    /// <summary>
    /// Cursor position at the last update. It starts at zero, so the first update's delta equals
    /// the whole cursor position unless ResetCursorPositionInPreviousFrame runs first.
    /// </summary>
    private Vector2 previousCursorPosition;
    private Vector2 cursorDelta;
    /// <summary>
    /// Total movement while the button is held. For example, deltas (3,0) and then (2,-1) while
    /// held give (5,-1).
    /// </summary>
    private Vector2 leftDragOffset;
    private Vector2 rightDragOffset;
    private Vector2 middleDragOffset;

    public Vector2 LeftDragOffset
    {
        get
        {
            return this.leftDragOffset;
        }
    }

    public bool HasMouseMoved
    {
        get
        {
            return this.cursorDelta.magnitude != 0f;
        }
    }

    public bool IsLeftButtonHeld
    {
        get
        {
            return this.isLeftButtonHeld;
        }
    }

    public bool IsRightButtonHeld
    {
        get
        {
            return this.isRightButtonHeld;
        }
    }

    /// <summary>
    /// Relies on the held flags having already been updated for this frame. On the release frame
    /// the held flag is false, so that frame's delta is not added and the offset is zeroed.
    /// </summary>
    private void UpdateCursorPositionAndOffsetInfoForCurrentFrame()
    {
        Vector2 vector = (Vector2)Input.mousePosition;
        // For example, a previous position of (100,50) and a current one of (103,48) give a delta
        // of (3,-2).
        this.cursorDelta = vector - this.previousCursorPosition;
        if (this.isLeftButtonHeld)
        {
            this.leftDragOffset += this.cursorDelta;
        }
        if (this.isRightButtonHeld)
        {
            this.rightDragOffset += this.cursorDelta;
        }
        if (this.isMiddleButtonHeld)
        {
            this.middleDragOffset += this.cursorDelta;
        }
        if (this.leftReleasedThisFrame)
        {
            this.leftDragOffset = Vector2.zero;
        }
        if (this.rightReleasedThisFrame)
        {
            this.rightDragOffset = Vector2.zero;
        }
        if (this.middleReleasedThisFrame)
        {
            this.middleDragOffset = Vector2.zero;
        }
        // Stored last so that the next call's delta starts from here.
        this.previousCursorPosition = vector;
    }

    public bool MiddleReleasedThisFrame
    {
        get
        {
            return this.middleReleasedThisFrame;
        }
    }

    public bool LeftReleasedThisFrame
    {
        get
        {
            return this.leftReleasedThisFrame;
        }
    }

    public bool MiddleButtonHeld
    {
        get
        {
            return this.isMiddleButtonHeld;
        }
    }

    public Vector2 RightDragOffset
    {
        get
        {
            return this.rightDragOffset;
        }
    }

    public bool LeftPressedThisFrame
    {
        get
        {
            return this.leftPressedThisFrame;
        }
    }

    public Vector2 CursorDelta
    {
        get
        {
            return this.cursorDelta;
        }
    }

    private void UpdateMouseButtonStatesForCurrentFrame()
    {
        this.leftPressedThisFrame = MouseButtonQuery.WasLeftMouseButtonPressedInCurrentFrame();
        this.rightPressedThisFrame = MouseButtonQuery.WasRightMouseButtonPressedInCurrentFrame();
        this.middlePressedThisFrame = MouseButtonQuery.WasMiddleMouseButtonPressedInCurrentFrame();
        this.leftReleasedThisFrame = MouseButtonQuery.WasLeftMouseButtonReleasedInCurrentFrame();
        this.rightReleasedThisFrame = MouseButtonQuery.WasRightMouseButtonReleasedInCurrentFrame();
        this.middleReleasedThisFrame = MouseButtonQuery.WasMiddleMouseButtonReleasedInCurrentFrame();
        if (this.leftPressedThisFrame)
        {
            this.isLeftButtonHeld = true;
        }
        if (this.rightPressedThisFrame)
        {
            this.isRightButtonHeld = true;
        }
        if (this.middlePressedThisFrame)
        {
            this.isMiddleButtonHeld = true;
        }
        // Release checks run after press checks, so a press and a release in the same frame leave
        // the button not held.
        if (this.leftReleasedThisFrame)
        {
            this.isLeftButtonHeld = false;
        }
        if (this.rightReleasedThisFrame)
        {
            this.isRightButtonHeld = false;
        }
        if (this.middleReleasedThisFrame)
        {
            this.isMiddleButtonHeld = false;
        }
    }

    public Vector2 MiddleDragOffset
    {
        get
        {
            return this.middleDragOffset;
        }
    }

    public MouseInputTracker()
    {
        this.previousCursorPosition = Vector2.zero;
    }

    public void UpdateInfoForCurrentFrame()
    {
        // Button states must be updated first because the offset step reads the new held and
        // released flags.
        this.UpdateMouseButtonStatesForCurrentFrame();
        this.UpdateCursorPositionAndOffsetInfoForCurrentFrame();
    }

    public bool RightReleasedThisFrame
    {
        get
        {
            return this.rightReleasedThisFrame;
        }
    }

    public bool RightPressedThisFrame
    {
        get
        {
            return this.rightPressedThisFrame;
        }
    }

    public Vector2 PreviousCursorPosition
    {
        get
        {
            return this.previousCursorPosition;
        }
    }

    public void ResetCursorPositionInPreviousFrame()
    {
        this.previousCursorPosition = Input.mousePosition;
    }

    public bool MiddlePressedThisFrame
    {
        get
        {
            return this.middlePressedThisFrame;
        }
    }
}

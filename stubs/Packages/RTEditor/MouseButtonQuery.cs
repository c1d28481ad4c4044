// Stand-in for Runtime Transform Gizmos' mouse button queries: presses and releases of this frame.
using UnityEngine;

public static class MouseButtonQuery
{
    public static bool WasLeftMouseButtonPressedInCurrentFrame()
    {
        return Input.GetMouseButtonDown(0);
    }

    public static bool WasRightMouseButtonPressedInCurrentFrame()
    {
        return Input.GetMouseButtonDown(1);
    }

    public static bool WasMiddleMouseButtonPressedInCurrentFrame()
    {
        return Input.GetMouseButtonDown(2);
    }

    public static bool WasLeftMouseButtonReleasedInCurrentFrame()
    {
        return Input.GetMouseButtonUp(0);
    }

    public static bool WasRightMouseButtonReleasedInCurrentFrame()
    {
        return Input.GetMouseButtonUp(1);
    }

    public static bool WasMiddleMouseButtonReleasedInCurrentFrame()
    {
        return Input.GetMouseButtonUp(2);
    }
}

/*
 * Lets a UI panel be raised, dragged and layered, and converts points between the panel and the
 * screen. Each PanelUpdate call is given the panel currently under the pointer. A left click on
 * this panel asks FloatingPanelManager to bring it to the front. Once StartDragging or IsDragging
 * begins a drag, the panel follows the mouse until the button is released, and each new position
 * goes to the manager when PanelId is set. UpdateDepth turns a stack index into the UIPanel depth,
 * and GetScreenPos and GetRelativePos convert coordinates according to the anchor.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class FloatingPanel : MonoBehaviour
{
    /// <summary>
    /// Recomputed on every PanelUpdate; true only when this panel is the one passed in.
    /// </summary>
    protected bool isPointerOver;
    protected bool isDragging;
    /// <summary>
    /// Baseline for drag deltas; reset whenever dragging starts so the first moved frame does not
    /// jump by the distance travelled before the drag.
    /// </summary>
    protected Vector3 lastMousePosition;
    protected Transform cachedTransform;
    /// <summary>
    /// While empty, drag moves are not reported to FloatingPanelManager.
    /// </summary>
    public string PanelId = "";

    public static int c_FloatingPanelStartDepth = 100;
    protected UIAnchor.AnchorPosition anchorPoint = UIAnchor.AnchorPosition.TopLeft;

    public virtual void PanelUpdate( FloatingPanel openPanel )
    {
        isPointerOver = ( openPanel == this );

        //  Put the panel to the front whenever we mouse-click it
        if ( Input.GetMouseButtonDown( 0 ) && isPointerOver )
        {
            FloatingPanelManager.Instance.PopToFront( this );
        }

        // Releasing the button ends the drag on that frame without applying any last movement.
        if ( isDragging )
        {
            if ( !( Input.GetMouseButton( 0 ) ) )
            {
                isDragging = false;
            }
            else
            {
                // An unchanged mouse skips both the move and the UpdatePanelPos call.
                if ( Input.mousePosition != lastMousePosition )
                {
                    // Mouse movement is in screen pixels; multiplying by the UI scale converts
                    // it to UI units, so a 10 pixel move at ratio 1.5 shifts the panel by 15
                    // units.
                    Vector3 delta = ( Input.mousePosition - lastMousePosition ) * GameObjectSingleton<ApplicationController>.Instance.GameUI.ELJOJNKBAGO;
                    // The baseline advances before the move so the next frame measures only new
                    // movement.
                    lastMousePosition = Input.mousePosition;
                    transform.localPosition = transform.localPosition + delta;
                    if ( PanelId != string.Empty )
                        FloatingPanelManager.Instance.UpdatePanelPos( PanelId, transform.localPosition.x, transform.localPosition.y, ClampToScreen, anchorPoint );
                }
            }
        }
    }

    public virtual void UpdateDepth( int depthIndex )
    {
        // Stack slots are 20 apart, so index 0 gives depth 100 and index 2 gives 140.
        int depth = c_FloatingPanelStartDepth + depthIndex * 20;

        // A subclass with a fixed depth ignores the index entirely.
        if ( UseFixedDepth )
        {
            depth = FixedDepth;
        }

        GetComponent<UIPanel>().depth = depth;
    }

    public virtual bool IsMouseOverPanel( Vector3 mousePos )
    {
        // The base panel never claims the mouse; subclasses supply the hit test.
        return false;
    }

    /// <summary>
    /// Adds localPos to the panel position, negates y so it grows downward, and offsets by the full
    /// or half screen size times the ELJOJNKBAGO factor for bottom and middle anchors. For example,
    /// TopLeft, panel at (50,-30) and localPos (10,-5) give (60,35).
    /// </summary>
    public virtual Vector3 GetScreenPos( Vector3 localPos )
    {
        float scale = GameObjectSingleton<ApplicationController>.Instance.GameUI.ELJOJNKBAGO;
        float x = 0f, y = 0f;

        switch ( anchorPoint )
        {
            case UIAnchor.AnchorPosition.TopLeft:
            case UIAnchor.AnchorPosition.Top:
            case UIAnchor.AnchorPosition.TopRight:
                y = -( localPos.y + transform.localPosition.y );
                break;
            case UIAnchor.AnchorPosition.BottomLeft:
            case UIAnchor.AnchorPosition.BottomRight:
            case UIAnchor.AnchorPosition.Bottom:
                y = -( localPos.y + transform.localPosition.y - Screen.height * scale );
                break;
            case UIAnchor.AnchorPosition.Left:
            case UIAnchor.AnchorPosition.Right:
            case UIAnchor.AnchorPosition.Center:
                y = -( localPos.y + transform.localPosition.y - Screen.height * scale / 2 );
                break;
        }

        switch ( anchorPoint )
        {
            case UIAnchor.AnchorPosition.BottomLeft:
            case UIAnchor.AnchorPosition.Left:
            case UIAnchor.AnchorPosition.TopLeft:
                x = localPos.x + transform.localPosition.x;
                break;
            case UIAnchor.AnchorPosition.TopRight:
            case UIAnchor.AnchorPosition.Right:
            case UIAnchor.AnchorPosition.BottomRight:
                // Equals localPos.x plus the panel x plus the scaled screen width.
                x = -( -localPos.x - transform.localPosition.x - Screen.width * scale );
                break;
            case UIAnchor.AnchorPosition.Top:
            case UIAnchor.AnchorPosition.Bottom:
            case UIAnchor.AnchorPosition.Center:
                x = Screen.width * scale / 2 + transform.localPosition.x + localPos.x;
                break;
        }

        return new Vector3( x, y, 0 );
    }

    /// <summary>
    /// Scales a screen point by the ELJOJNKBAGO factor and measures it from the anchor edge. For
    /// example, TopLeft with screen height 600, factor 1, point (100,500) and panel at (20,-40)
    /// gives x = 80 and y = 60.
    /// </summary>
    public virtual Vector3 GetRelativePos( Vector3 absolutePos )
    {
        float scale = GameObjectSingleton<ApplicationController>.Instance.GameUI.ELJOJNKBAGO;
        float x = 0f, y = 0f;

        switch ( anchorPoint )
        {
            case UIAnchor.AnchorPosition.TopLeft:
            case UIAnchor.AnchorPosition.Top:
            case UIAnchor.AnchorPosition.TopRight:
                y = ( Screen.height - absolutePos.y ) * scale + transform.localPosition.y;
                break;
            case UIAnchor.AnchorPosition.BottomLeft:
            case UIAnchor.AnchorPosition.BottomRight:
            case UIAnchor.AnchorPosition.Bottom:
                y = -( absolutePos.y * scale - transform.localPosition.y );
                break;
            case UIAnchor.AnchorPosition.Left:
            case UIAnchor.AnchorPosition.Right:
            case UIAnchor.AnchorPosition.Center:
                // Screen.height / 2 is integer division, so an odd height rounds down before
                // scaling.
                y = ( Screen.height / 2 - absolutePos.y ) * scale + transform.localPosition.y;
                break;
        }

        switch ( anchorPoint )
        {
            case UIAnchor.AnchorPosition.BottomLeft:
            case UIAnchor.AnchorPosition.Left:
            case UIAnchor.AnchorPosition.TopLeft:
                x = absolutePos.x * scale - transform.localPosition.x;
                break;
            case UIAnchor.AnchorPosition.TopRight:
            case UIAnchor.AnchorPosition.Right:
            case UIAnchor.AnchorPosition.BottomRight:
                x = -( ( Screen.width - absolutePos.x ) * scale + transform.localPosition.x );
                break;
            case UIAnchor.AnchorPosition.Top:
            case UIAnchor.AnchorPosition.Bottom:
            case UIAnchor.AnchorPosition.Center:
                x = -( ( Screen.width / 2 - absolutePos.x ) * scale + transform.localPosition.x );
                break;
        }

        return new Vector3( x, y, 0 );
    }

    public virtual Vector3 GetPosInWindow( Vector3 absolutePos )
    {
        // The base version only delegates; subclasses can override it with their own window
        // mapping.
        return GetRelativePos( absolutePos );
    }

    public UIAnchor.AnchorPosition Anchor
    {
        get
        {
            return anchorPoint;
        }
        set
        {
            anchorPoint = value;
        }
    }

    public bool IsDragging
    {
        get
        {
            return isDragging;
        }
        set
        {
            isDragging = value;
            // Any assignment, true or false, also resets the drag baseline to the current mouse.
            lastMousePosition = Input.mousePosition;
        }
    }

    public virtual bool UseFixedDepth
    {
        get
        {
            return false;
        }
    }

    public virtual int FixedDepth
    {
        get
        {
            // Read only when UseFixedDepth is true.
            return -1;
        }
    }

    public virtual bool ClampToScreen
    {
        get
        {
            // Passed to UpdatePanelPos with every drag move.
            return false;
        }
    }

    public virtual void CloseWindow()
    {
    }

    public virtual void StartDragging()
    {
        isDragging = true;
        lastMousePosition = Input.mousePosition;
    }

    public virtual string GetPanelSaveData()
    {
        // The base panel has nothing to save and returns null.
        return null;
    }

}

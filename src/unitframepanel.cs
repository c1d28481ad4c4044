/*
 * Shows a floating panel for one destructible object, looked up by id on every update, with its
 * name and health bar redrawn and mouse events passed on to that object. OnMouseDown records the
 * press time and position, and PanelUpdate later turns a held left button into a drag. A right
 * click closes the panel while it is active.
 */
using UnityEngine;
public class UnitFramePanel : FloatingPanel
{
    public UILabel NameLabel;
    public UISprite StatBarFrame;
    public UISprite BGSprite;
    public UISlider Slider;
    private float dragDelay = 0.2f;
    private float dragThreshold = 0.05f;
    private bool isMouseDown;
    private float mouseDownTime;
    private Vector2 mouseDownPosition;
    private ulong objectId;
    public override void PanelUpdate(FloatingPanel activePanel)
    {
        base.PanelUpdate(activePanel);
        DestructibleInstance obj;
        if (activePanel == this)
        {
            if (Input.GetMouseButtonDown(1))
            {
                CloseWindow();
            }
            if (isMouseDown)
            {
                Vector2 delta = (Vector2)Input.mousePosition - mouseDownPosition;
                if (Input.GetMouseButton(0))
                {
                    // Example: pressed at time 1.0, the drag starts at 1.25 even without moving,
                    // since 1.25 > 1.2. A one-pixel move starts it at once, since 1 > 0.05.
                    if ((Time.time > (mouseDownTime + dragDelay)) || ((Mathf.Abs(delta.x) > dragThreshold) || (Mathf.Abs(delta.y) > dragThreshold)))
                    {
                        StartDragging();
                        // Clearing the flag keeps one press from starting more than one drag.
                        isMouseDown = false;
                    }
                } else
                {
                    // Released before either limit was reached, so no drag starts.
                    isMouseDown = false;
                }
            }
        }
        // This runs whether or not the panel is active, so every open panel stays current. A
        // missing object, or one with no Health stat, greys the panel and empties the bar but
        // keeps the last name.
        obj = ClientObjectManager.Instance.GetDestructibleObjectById(objectId);
        if (((bool)obj && obj.StatValues.ContainsKey("Health")))
        {
            NameLabel.text = ColorParser.StripSymbols(obj.DisplayName);
            float healthRatio = 0f;
            // A zero maximum would divide by zero, so the bar stays empty instead.
            if (obj.StatValues["Health"].MaxValue != 0)
            {
                healthRatio = (float)(obj.StatValues["Health"].CurrentValue / obj.StatValues["Health"].MaxValue);
            }
            Slider.value = healthRatio;
            BGSprite.color = Color.white;
            NameLabel.color = Color.white;
        } else
        {
            Slider.value = 0f;
            BGSprite.color = Color.gray;
            NameLabel.color = Color.gray;
        }
    }
    public override bool IsMouseOverPanel(Vector3 mousePos)
    {
        Vector3 localPos = GetPosInWindow(mousePos);
        // Hit test on the background sprite, with bounds [x, x + width) and [-y, -y + height) in
        // window coordinates.
        return ((BGSprite != null) && ((localPos.x >= BGSprite.transform.localPosition.x) && (localPos.x < (BGSprite.transform.localPosition.x + BGSprite.width))) && ((localPos.y >= (-BGSprite.transform.localPosition.y)) && (localPos.y < ((-(BGSprite.transform.localPosition.y)) + BGSprite.height))));
    }
    public void OnMouseUp()
    {
        DestructibleInstance obj = ClientObjectManager.Instance.GetDestructibleObjectById(objectId);
        if ((obj != null))
        {
            // Alt-click applies only under the default control scheme with Left Alt held. Anything
            // else is a plain click.
            if ((InputController.Instance.CurControlScheme == InputController.ControlScheme.Default) && Input.GetKey(KeyCode.LeftAlt))
            {
                obj.HandleMouseAltClick();
            } else
            {
                obj.HandleClick();
            }
        }
    }
    public void OnMouseExit()
    {
        DestructibleInstance obj = ClientObjectManager.Instance.GetDestructibleObjectById(objectId);
        if ((obj != null))
        {
            obj.HandleMouseExit();
        }
    }
    public override string GetPanelSaveData()
    {
        // Saved as "id;name", for example "42;Wolf".
        return (objectId.ToString() + (";" + NameLabel.text));
    }
    public void OnMouseDown()
    {
        isMouseDown = true;
        mouseDownTime = Time.time;
        mouseDownPosition = Input.mousePosition;
    }
    public void OnMouseEnter()
    {
        DestructibleInstance obj = ClientObjectManager.Instance.GetDestructibleObjectById(objectId);
        if ((obj != null))
        {
            obj.HandleMouseEnter();
        }
    }
    public override void CloseWindow()
    {
        FloatingPanelManager.Instance.RemovePanel(this);
        UnityEngine.Object.Destroy(gameObject);
    }
    public void Initialize(ulong targetObjectId, bool positionAtMouse, string extraData = null)
    {
        float scale = ApplicationController.Instance.GameUI.ELJOJNKBAGO;
        if (positionAtMouse)
        {
            // Example: mouse at (300, 500), screen height 800, scale 1 gives (280, -280), which is
            // 20 pixels left of and above the cursor, with y flipped to grow downward.
            transform.localPosition = new Vector3(((Input.mousePosition.x - 20f) * scale), (-(Screen.height - (Input.mousePosition.y + 20f)) * scale), -0.5f);
        }
        isPointerOver = true;
        StartDragging();
        GetComponent<UIPanel>().depth = 2000;
        NameLabel.text = "Unknown";
        objectId = targetObjectId;
    }
    public void OnClick()
    {
        // In NGUI, touch id -2 is the right mouse button.
        if ((UICamera.currentTouchID == -2))
        {
            DestructibleInstance obj = ClientObjectManager.Instance.GetDestructibleObjectById(objectId);
            if (((bool)obj))
            {
                obj.HandleMouseAltClick();
            }
        }
    }
}

/*
 * Shows a container scene's render texture inside a dynamic window and routes mouse input from
 * that window into the container. Initialize sizes the UI texture and starts a coroutine that
 * polls until the container object exists, then binds its scene and computes the
 * texture-to-container scale. ElementUpdate, called from outside this class, maps the mouse into
 * container texture coordinates and updates the shared hover target. It also moves the carry slot
 * for a carried object and dispatches presses and releases to drops, drags, window dragging or
 * object clicks. Until a container is bound, ElementUpdate does nothing.
 */
using UnityEngine;
using System.Collections;

public class DynamicWindowContainerElement : MonoBehaviour
{
    public Transform FrameTrans;
    public DynamicWindow myWindow;

    private ContainerScene myContainer;
    private ContainerObject myContainerObject;
    private bool lastDroppable;
    private Vector3 lastDropPos;
    private UITexture myTexture;
    private Vector2 uiTexTransform;
    private Vector2 texToContainerScale;
    /// <summary>
    /// Object pressed with the left button inside this container and waiting to become a drag
    /// pickup; cleared on pickup or on any left release.
    /// </summary>
    private DynamicObject m_LmbClickedObject;
    private Vector3 clickPos;
    /// <summary>
    /// Measured in screen pixels against clickPos while the left button stays held; with the
    /// default of 2, a move of 3 pixels turns the press into a pickup.
    /// </summary>
    public float dragDistance = 2;

    public ClientObject HoveredElement { get { return myHoverObject; } }

    /// <summary>
    /// Reads and writes go to the application's input controller, so the hover target is shared
    /// state rather than held by this element.
    /// </summary>
    private ClientObject myHoverObject
    {
        get { return GameObjectSingleton<ApplicationController>.Instance.InputController.HoverTarget; }
        set { GameObjectSingleton<ApplicationController>.Instance.InputController.HoverTarget = value; }
    }

    public Vector2 LabelOffset { get { return new Vector2(140, 0); } }

    public void Initialize(ulong containerId, float width, float height, DynamicWindow window, int zOrder)
    {
        myWindow = window;
        Transform child = transform.Find("Texture");

        myTexture = child.GetComponent<UITexture>();
        // Fractional sizes are truncated, so 150.9 becomes 150.
        myTexture.mWidth = (int)width;
        myTexture.mHeight = (int)height;

        StartCoroutine(WaitForContainer(containerId, zOrder));
    }

    public IEnumerator WaitForContainer(ulong targetId, int zOrder)
    {
        GameObject target = ClientObjectManager.Instance.GetObjectById(targetId);
        // Polls every 0.1 seconds with no timeout until the object manager knows the id.
        while (target == null)
        { //wait for target to be created
            yield return new WaitForSeconds(.1f);
            target = ClientObjectManager.Instance.GetObjectById(targetId);
        }

        myContainerObject = target.GetComponent<ContainerObject>();
        // Without a ContainerObject the element stays inert: ElementUpdate skips everything and
        // IsPosOverElement returns false.
        if (myContainerObject != null)
        {
            myContainer = myContainerObject.GetContainerScene();
            uiTexTransform = myContainer.ContainerTextureSize / 1.5f;
            // Per-axis ratio of container texture to UI texture; a 300x200 container shown in a
            // 150x100 UI texture gives (2, 2).
            texToContainerScale = new Vector2(myContainer.ContainerTextureSize.x / myTexture.mWidth, myContainer.ContainerTextureSize.y / myTexture.mHeight);
            // A fresh material instance per element, so assigning mainTexture here does not change
            // other textures sharing the loaded asset.
            myTexture.material = Object.Instantiate(Resources.Load("UITextureMat")) as Material;
            myTexture.material.mainTexture = myContainer.RenderTarget;
            myTexture.depth = zOrder;
        }
    }

    private bool GetDropPosition(Vector3 mousePos, DynamicObject dropObject, out Vector3 dropPos)
    {
        return myContainer.GetDropPosition(mousePos, dropObject, out dropPos);
    }

    #region Getters

    public ContainerScene Scene
    {
        get { return myContainer; }
    }

    public ulong ContainerId
    {
        get
        {
            if (myContainerObject != null)
            {
                return myContainerObject.OwnerObjectId;
            }
            else
            {
                // Zero while the container has not been bound yet.
                return 0;
            }
        }
    }

    #endregion

    public void ElementUpdate()
    {
        if (myContainerObject != null)
        {

            // Captured before this frame's hover update so HandleObjectMouseEvents can detect a
            // change.
            ClientObject oldHover = myHoverObject;
            Vector3 wNdcPos = myWindow.GetPosInWindow(Input.mousePosition);
            Vector3 containerPos = GetPosInContainerTexture(wNdcPos);

            if (IsPosOverElement(containerPos))
            {
                // Hover is only rewritten while the mouse is over the texture; outside it, the
                // previous hover target is kept.
                myHoverObject = myContainer.GetMouseOverObject(containerPos);

                //check drop ability
                DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();
                if (carriedObject != null)
                {
                    Vector3 worldPos;
                    InventoryObject inv = carriedObject.GetComponent<InventoryObject>();
                    if (inv != null)
                    {
                        inv.OnEnterInventory(myContainer);
                    }
                    // The carry slot follows the computed position every frame, but lastDropPos is
                    // only refreshed when the spot is droppable, so a release uses the last valid
                    // spot.
                    lastDroppable = GetDropPosition(containerPos, carriedObject, out worldPos);
                    ClientObjectManager.Instance.CarrySlot.position = worldPos;
                    if (lastDroppable)
                    {
                        lastDropPos = myContainer.ConvertDropPosToLocal(ClientObjectManager.Instance.CarrySlot.position);
                    }
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                HandleLeftClick(containerPos);
            }

            if (Input.GetMouseButtonDown(1))
            {
                HandleRightClick();
            }

            if (Input.GetMouseButtonUp(1))
            {
                HandleRightClickUp();
            }

            if (Input.GetMouseButtonUp(0))
            {
                HandleLeftClickUp(true);
            }

            // Runs after the click handlers, so exit and enter events follow this frame's clicks.
            HandleObjectMouseEvents(oldHover);

            if (m_LmbClickedObject != null && Input.GetMouseButton(0) && Vector3.Distance(clickPos, Input.mousePosition) > dragDistance)
            {
                GameObjectSingleton<ApplicationController>.Instance.Player.DoPickup(m_LmbClickedObject);
                m_LmbClickedObject = null;
            }
        }
    }

    private void HandleObjectMouseEvents(ClientObject oldHover)
    {
        // Exit is sent before enter, so a move between two objects notifies the old one first.
        if (oldHover != null && myHoverObject != oldHover && oldHover.DynamicInst != null)
        {
            Debug.Log("EXIT " + oldHover.DynamicInst.DisplayName);
            oldHover.DynamicInst.HandleMouseExit();
        }

        if (myHoverObject != null && myHoverObject != oldHover)
        {
            Debug.Log("ENTER " + myHoverObject.DynamicInst.DisplayName);
            myHoverObject.DynamicInst.HandleMouseEnter();
        }
    }

    private void HandleLeftClick(Vector3 wndMousePos)
    {
        if (ClientObjectManager.Instance.GetCarriedObject() == null)
        {
            // A press on empty texture area with nothing carried drags the whole window instead.
            if (IsPosOverElement(wndMousePos) && myHoverObject == null)
            {
                myWindow.ForceDrag();
                return;
            }
            // Only objects held directly by this container can be pressed for a drag pickup.
            if (myHoverObject != null && myHoverObject.DynamicInst.ContainerId == myContainerObject.OwnerObjectId)
            {
                m_LmbClickedObject = myHoverObject.DynamicInst;
                clickPos = Input.mousePosition;
            }
        }
    }

    private void HandleRightClick()
    {
        if (myHoverObject != null)
        {
            myHoverObject.DynamicInst.HandleMouseAltClick();
        }
    }

    private void HandleRightClickUp()
    {

    }

    private void HandleLeftClickUp(bool normalized)
    {

        DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();

        if (carriedObject != null)
        {
            if (normalized)
            {
                // A hovered object becomes the drop target; otherwise the container owner is used,
                // but only when the last checked position was droppable.
                if (myHoverObject != null)
                {
                    GameObjectSingleton<ApplicationController>.Instance.GameClient.SendRequestDrop(carriedObject.ObjectId, lastDropPos, myHoverObject.DynamicInst.ObjectId, false);
                }
                else if (lastDroppable)
                {
                    GameObjectSingleton<ApplicationController>.Instance.GameClient.SendRequestDrop(carriedObject.ObjectId, lastDropPos, myContainerObject.OwnerObjectId, false);
                }
            }
        }
        else
        {
            // With nothing carried, a release is a click on a hovered object in this container;
            // Left Alt under the default scheme makes it an alternate click.
            if (myHoverObject != null && myHoverObject.DynamicInst.ContainerId == myContainerObject.OwnerObjectId)
            {
                if (InputController.Instance.CurControlScheme == InputController.ControlScheme.Default && Input.GetKey(KeyCode.LeftAlt))
                {
                    myHoverObject.DynamicInst.HandleMouseAltClick();
                }
                else
                {
                    myHoverObject.HandleClick();
                }
            }
        }

        // Cleared on every release so a later mouse move cannot start a pickup from an old press.
        m_LmbClickedObject = null;
    }

    public bool IsMouseOverElement()
    {
        Vector3 wNdcPos = myWindow.GetPosInWindow(Input.mousePosition);
        Vector3 containerPos = GetPosInContainerTexture(wNdcPos);
        return IsPosOverElement(containerPos);
    }

    private bool IsPosOverElement(Vector3 texPos)
    {
        if (myContainer == null) return false;
        // Half-open bounds: x from 0 up to but not including the texture width, and likewise for
        // y.
        return (texPos.x >= 0 && texPos.x < myContainer.ContainerTextureSize.x && texPos.y >= 0 && texPos.y < myContainer.ContainerTextureSize.y);
    }

    /// <summary>
    /// Function for converting a mouse position in window coords to container texture coords
    /// </summary>
    private Vector3 GetPosInContainerTexture(Vector3 windowMousePos)
    {
        // X subtracts the element's local x offset while y adds the local y offset before scaling;
        // window position (50, -30), offset (10, 20) and scale (2, 2) give (80, -20), which is
        // outside. The Vector2 becomes a Vector3 with z of 0.
        return new Vector2((windowMousePos.x - transform.localPosition.x) * texToContainerScale.x, (windowMousePos.y + transform.localPosition.y) * texToContainerScale.y);
    }

    #region Function WorldScreenTransforms

    public Vector3 WorldToScreenPoint(Vector3 pos)
    {
        // Container screen coordinates are divided by 1.5 and y is flipped against Screen.height,
        // then shifted by uiTexTransform.y and the local offset; screen (300, 150), height 600,
        // uiTexTransform.y 100 and offset (10, 20) give x 210 and y 620.
        Vector3 screenPos = myContainer.WorldToScreenPoint(pos);

        float x = screenPos.x / 1.5f;
        float y = (Screen.height - screenPos.y / 1.5f);

        y += uiTexTransform.y;

        //account for window position offset
        x += transform.localPosition.x;
        y += transform.localPosition.y;

        return new Vector3(x, y, screenPos.z);
    }
    #endregion
}

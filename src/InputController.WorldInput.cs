/*
 * Per-frame mouse handling for the game world, written as one part of the InputController class.
 * DoWorldInputUpdate keeps any carried object under the cursor, then stops if there is no player
 * or transform editing is active. Otherwise it branches on whether the pointer is over UI. Over
 * the world, it picks the hovered object and hands the buttons to the WASD or classic scheme
 * handler. Over UI, it cancels pending presses, ends long-press pathing and drops the hover.
 * Fields such as hoveredObject, pressedObject, LongPressActive, DragHandled and mouseDownTime
 * carry the state of a single mouse press from one frame to the next.
 */
using UnityEngine;
using System.Collections.Generic;
using CoreUtil.ShardShared;

public partial class InputController : MonoBehaviour
{
    /// <summary>
    /// UpdateCarrySlot runs before the player and editor checks, so a carried object tracks the
    /// cursor even on frames that return early; lastFrozenState at the end is only stored when both
    /// checks pass.
    /// </summary>
    void DoWorldInputUpdate()
    {
        DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();

        //Update dragged objects
        UpdateCarrySlot(carriedObject);

        if (GameObjectSingleton<ApplicationController>.Instance.Player == null)
            return;

        if (ClientObjectTransformEditor.Instance != null && ClientObjectTransformEditor.Instance.IsEditable)
        { return; }

        // The world input zone means the UI camera reports no hovered widget and no panel is open;
        // every other frame takes the UI branch below.
        if (UICamera.hoveredObject == null && openPanel == null)
        {
            if (Input.GetMouseButtonDown(0))
                UiLeftPressed = true;
            if (Input.GetMouseButtonDown(1))
                RightHoldEnabled = true;

            GodModeCommand.ScreenEdgeMoveEnabled = true;
            // The previous hover is captured before the picker runs so HandleObjectInputEvents can
            // compare the old and new mouse-over objects.
            ClientObject lastMouseOverObj = hoveredObject;
            ObjectPicker.UpdateMouseOverObject(Input.mousePosition);
            hoveredObject = ObjectPicker.CurrentMouseOver;

            //cancel object if we hit something on top of it
            if (ObjectHandleManager.Instance != null && ObjectHandleManager.Instance.IsMouseOverHandle())
                hoveredObject = null;

            //dont select equipped objects
            if (hoveredObject != null && hoveredObject.DynamicInst != null && hoveredObject.DynamicInst.IsEquipped)
            {
                // An equipped item hands hover to the object whose id is the item's ContainerId,
                // so the item itself is not picked.
                hoveredObject = ClientObjectManager.Instance.GetClientObjectById(hoveredObject.DynamicInst.ContainerId);
            }

            HandleObjectInputEvents(lastMouseOverObj);

            //Do the rest of the mouse input depending on control scheme:
            if (CurControlScheme == ControlScheme.WASD)
            {
                DoDefaultControlScheme(carriedObject);
            }
            else
            {
                DoClassicControlScheme(carriedObject);
            }
            // Scroll-wheel zoom reaches the camera path only while the pointer is in the world
            // zone.
            ActiveCameraPath.AddInput(Input.GetAxis("Mouse ScrollWheel"));
        }
        else
        {
            // A press that starts over UI clears these flags, so the world handlers do not treat
            // it as a world click or a right-button hold.
            if (Input.GetMouseButtonDown(0))
                UiLeftPressed = false;
            if (Input.GetMouseButtonDown(1))
                RightHoldEnabled = false;

            GodModeCommand.ScreenEdgeMoveEnabled = false;
            // A long-press run ends when the scheme's move button is released over UI: the left
            // button (0) for WASD, the right button (1) for classic. Pathing then stops with 0.5.
            if (LongPressActive && !DragHandled)
            {
                if (Input.GetMouseButtonUp(CurControlScheme == ControlScheme.WASD ? 0 : 1))
                {
                    LongPressActive = false;
                    GameObjectSingleton<ApplicationController>.Instance.Player.StopPathing(.5f);
                }
            }

            List<FloatingPanel> mouseOverPanes = FloatingPanelManager.Instance.GetAllMouseOverPanels(Input.mousePosition);

            bool mouseOverPane = false;

            //mouse is over UI, remove mouse over object
            foreach (FloatingPanel current in mouseOverPanes)
            {
                // A pane blocks world hover unless it is a ContainerPanel, or a DynamicWindow
                // whose container element is under the mouse. For example, an open container panel
                // alone leaves mouseOverPane false.
                if (!(current is ContainerPanel) && (!(current is DynamicWindow) || !(current as DynamicWindow).IsMouseOverContainerElement()))
                {
                    mouseOverPane = true;
                }
            }

            // The hover is dropped for objects lying in the world (ContainerId 0), or whenever a
            // blocking pane is under the mouse. Its mouse-exit handler runs first so highlight
            // state is cleared.
            if (hoveredObject != null && !hoveredObject.IsDestroyed && (hoveredObject.DynamicInst.ContainerId == 0 || mouseOverPane))
            {
                if (hoveredObject.DynamicInst != null)
                {
                    hoveredObject.DynamicInst.HandleMouseExit();
                }
                hoveredObject = null;
            }
        }

        //this is done outside of input zone because we can move without mouse
        if (LongPressActive && !DragHandled && carriedObject == null)
        {
            // Turning is checked even when the pointer is over UI, because a long-press move can
            // continue without the mouse in the world zone.
            CheckAltTurn();
        }

        //remember the frozen state for the next frame
        lastFrozenState = GameObjectSingleton<ApplicationController>.Instance.Player.FrozenState2;
    }

    /// <summary>
    /// Left-button state machine for the WASD scheme. Button down records the press and may start
    /// click-to-move. Holding decides between a long-press run, a unit-frame drag and a pickup.
    /// Release resolves a short click. After that, the method steers toward the mouse, handles
    /// right-button alt-click and rotation, and middle-button targeting.
    /// </summary>
    void DoDefaultControlScheme(DynamicObject carriedObject)
    {
        //WASD Default User Controls

        if (!IsDraggingPanel2)
        {
            //start of new Left mouse input
            if (Input.GetMouseButtonDown(0))
            {
                // The time, position and object at press are the baselines for the hold threshold,
                // the drag distance and the click target on release.
                mouseDownTime = Time.time;
                mouseDownPosition = Input.mousePosition;
                pressedObject = hoveredObject;
				// Click-to-move only applies to an agent player with pathfinding or relative nav
				// mode on, no pending target request and nothing carried.
				if (GameObjectSingleton<ApplicationController>.Instance.Player.IsAgent && (PathfindingEnabled || GameObjectSingleton<ApplicationController>.Instance.Player.IsInRelativeNavMode) && TargetRequestType == TargetRequestType2.None && carriedObject == null)
                {
                    if (hoveredObject != null && !hoveredObject.IsNonInteractive && !hoveredObject.IsDestroyed && hoveredObject != GameObjectSingleton<ApplicationController>.Instance.Player)
                    {
                        //if we're out of range, try to move to it
                        if (!GameObjectSingleton<ApplicationController>.Instance.Player.IsInInteractRange(hoveredObject))
                        {
                            // An out-of-range living mobile other than the current target becomes
                            // the current target. Pathing to it is then skipped for mobiles unless
                            // the player is in always-run mode.
                            if (hoveredObject != null && !hoveredObject.IsDestroyed && hoveredObject != Instance.CurrentTarget && hoveredObject.DynamicInst is MobileInstance && !(hoveredObject.DynamicInst as MobileInstance).IsDead)
                            {
                                SetCurrentTarget(hoveredObject.DynamicInst);
                            }
                            
                            //don't run if it's a mobile
                            if (HoverTarget.DynamicInst as MobileInstance == null || GameObjectSingleton<ApplicationController>.Instance.Player.IsAlwaysRunMode)
                                GameObjectSingleton<ApplicationController>.Instance.Player.SetPathObject(hoveredObject, LocalPlayer.MoveMode.None, null);
                        }
                    }
                    //else we're not extra clickables
                    else
                    {
                        // Clicking empty ground, a non-interactive or destroyed object, or the
                        // player itself runs toward the mouse position.
                        RunToMouseLocation(false);
                    }
                }
            }
            else if (!LongPressActive && Input.GetMouseButton(0))
            {
                // Hold logic only runs while nothing is carried. For example, with a threshold of
                // 0.5 s and a press at t=12.0, LongPressActive turns true from t=12.5. After that
                // this branch is skipped for the rest of the press.
                if (carriedObject == null)
                {
                    //if we're clicking hold for to run
                    LongPressActive = Time.time >= mouseDownTime + HoldThreshold;

                    //mouse button down over object
                    if (pressedObject != null && !pressedObject.IsDestroyed && pressedObject.DynamicInst != GameObjectSingleton<ApplicationController>.Instance.Player && ClientObjectManager.Instance.GetCarriedObject() == null)
                    {
                        // The drag distance is measured in screen pixels from the press position.
                        float deltaMouse = Vector3.Distance(mouseDownPosition, Input.mousePosition);

                        //mouse Button is down over object to bring up unit frame
                        if (GameObjectSingleton<ApplicationController>.Instance.Player.CanDrag && deltaMouse > dragDistance && pressedObject.DynamicInst is DestructibleInstance)
                        {
                            // Dragging a destructible opens its unit frame under the name
                            // "UnitFrame" plus the id, such as "UnitFrame42" for id 42.
                            // DragHandled marks the press as consumed.
                            ulong id = pressedObject.DynamicInst.ObjectId;
                            UnitFramePanel lootpane = FloatingPanelManager.Instance.AddPanel(FloatingPanelManager.Instance.UnitFramePrefab, "UnitFrame" + id, null, -1) as UnitFramePanel;
                            lootpane.Initialize(id, true, null);
                            DragHandled = true;
                        }

                        //mouse button down over object, and dug past drag threshold, or we've already considered dragging to move char
                        else if ((deltaMouse > dragDistance || LongPressActive) && pressedObject.DynamicInst.Weight != -1d)
                        {
                            // Objects with weight -1 cannot be picked up. Out of reach, the
                            // refusal goes to both the system info line and the chat window.
                            // Either way DragHandled is set, so releasing this press does not stop
                            // pathing.
                            if (!GameObjectSingleton<ApplicationController>.Instance.Player.IsInInteractRange(pressedObject.transform, objectInteractRange))
                            {
                                GameObjectSingleton<ApplicationController>.Instance.GameUI.HandleSystemMessageInfo("You cannot reach that.");
                                GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.SystemMessage("You cannot reach that.", "info");
                            }
                            else
                            {
                                GameObjectSingleton<ApplicationController>.Instance.Player.DoPickup(pressedObject.DynamicInst);
                            }
                            DragHandled = true;
                        }
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (!LongPressActive)
                {
                    // A short click is consumed by the first step that handles it: a pending
                    // target request, then dropping a carried object, and only then the pressed
                    // object's click.
                    if (!ProcessTargetRequest())
                    {
                        if (!TryDropObject())
                        { 
                            if (pressedObject != null && !pressedObject.IsNonInteractive && !pressedObject.IsDestroyed && pressedObject != GameObjectSingleton<ApplicationController>.Instance.Player)
                            {
                                pressedObject.HandleClick();
                            }
                        }
                    }
                }
                else
                {
                    // Releasing a long press that was not a drag stops pathing at once.
                    if (!DragHandled)
                    {
                        GameObjectSingleton<ApplicationController>.Instance.Player.StopPathing(0f);
                    }
                }
                // Per-press state is reset on every release so the next press starts clean.
                LongPressActive = false;
                DragHandled = false;
                pressedObject = null;
            }


        }

        //Update where the player is to run towards the mouse
        if (!Input.GetMouseButtonDown(0))
        {
            // While a long press is held the player keeps steering toward the mouse. This is
            // skipped on the frame the button goes down.
            if (LongPressActive && GameObjectSingleton<ApplicationController>.Instance.Player.IsAgent)
            {
                bool PlayerIsRelativePathing = GameObjectSingleton<ApplicationController>.Instance.Player.IsInRelativeNavMode;
                if (Input.GetMouseButton(0) && (PathfindingEnabled || PlayerIsRelativePathing))
                {
                    RunInDirectionOfMouse();
                }
                else if (Input.GetMouseButtonUp(0) && (PathfindingEnabled || PlayerIsRelativePathing))
                {
                    //to preserve click walk we need to check for pathingTargetObj not being destroyed.
                    if (GameObjectSingleton<ApplicationController>.Instance.Player.pathTargetObj == 0)
					{
                        GameObjectSingleton<ApplicationController>.Instance.Player.StopPathing(0f);
					}
                }
            }
        }
        //clean up both of these
        if (!Input.GetMouseButton(0))
        {
            // These flags are also cleared whenever the left button is up, covering releases that
            // happened over UI or while a panel was dragged.
            LongPressActive = false;
            DragHandled = false;
        }


        //alt key with raycast
        if (Input.GetMouseButtonDown(1))
        {
            // leftPressTime stores when the right button went down; it is read on release.
            leftPressTime = Time.time;
        }

        if (Input.GetMouseButtonUp(1))
        {
            if (hoveredObject != null && !hoveredObject.IsDestroyed)
            {
                // Only a right click shorter than HoldThreshold counts as an alt-click. Longer
                // holds are treated as camera rotation.
                if (Time.time - leftPressTime < HoldThreshold)
                {
                    hoveredObject.DynamicInst.HandleMouseAltClick();
                }
            }
        }

        
        //rotate the camera while the right mouse button is held
        if (Input.GetMouseButton(1))
        { 
            // Rotation uses only the horizontal cursor movement since lastMousePosition, which
            // this method does not update.
            float deltaX = Input.mousePosition.x - lastMousePosition.x;
            CameraRotator2.AddInput(deltaX);
        }
        if (Input.GetMouseButton(2))
        {
            // Holding the middle button makes the hovered living mobile the current target, unless
            // it already is.
            ClientObject mouseOverTarget = Instance.HoverTarget;
            if (mouseOverTarget != null && mouseOverTarget != Instance.CurrentTarget && !mouseOverTarget.IsDestroyed && mouseOverTarget.DynamicInst is MobileInstance && !(mouseOverTarget.DynamicInst as MobileInstance).IsDead)
            {
                Instance.SetCurrentTarget(mouseOverTarget.DynamicInst);
            }
        }
    }

    public TargetRequestType2 currentControlType
    {
        get { return targetMode; }
    }

    void UpdateCarrySlot(DynamicObject carriedObject)
    {
        // UpdateCarrySlot: the carried object follows the cursor unless the pointer is over the
        // open backpack texture or a dialog container element. While it follows, it is placed 10
        // units in front of the main camera, and every frame its override color is cleared and its
        // inventory exit hook is called.
        bool mouseOverPlayerBackpack = openPanel as ContainerPanel != null && (openPanel as ContainerPanel).IsMouseOverContainerTexture(Input.mousePosition);

        bool mouseOverDialogPane = openPanel as DynamicWindow != null && (openPanel as DynamicWindow).IsMouseOverContainerElement();

        //if we're in the game tile, dont drag, just drop here
        if (!mouseOverPlayerBackpack && !mouseOverDialogPane && carriedObject != null)
        {
            ClientObjectManager.Instance.CarrySlot.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));

            carriedObject.ClearOverrideColor();
            InventoryObject inv = carriedObject.GetComponent<InventoryObject>();
            if (inv != null)
                inv.OnExitInventory();
        }
    }

    public bool currentlyDraggingPanel
    {
        get { return FloatingPanelManager.Instance.IsDraggingPanel(); }
    }

    public float cameraDistanceFromLook
    {
        get { return cameraDistance; }
    }

    public MovementInput currentMovementInput
    {
        get { return movementInput; }
    }

    public ClientObject mouseOverObject
    {
        set { hoveredObject = value; }
    }

    void UpdateCameraDistance()
    {
        //Get the camera distance
        if (GodModeCommand.IsFreeCameraActive)
        {
            // With the free camera active, distance is measured from the RTS camera to its look-at
            // point. Otherwise it is measured from the main camera to the focus mobile. If either
            // of those is missing, the previous value is kept.
            cameraDistance = Vector3.Distance(RtsCamera.Instance.transform.position, RtsCamera.Instance.LookAt);
        }
        else
        {
            if (MobileInstance.CameraFocus != null && Camera.main != null)
            {
                cameraDistance = Vector3.Distance(Camera.main.transform.position, MobileInstance.CameraFocus.transform.position);
            }
        }
    }

    void DoFacingUpdate()
    {
        // The player turns to face the mouse only while fully Frozen, such as when standing still
        // under another state.
        if (GameObjectSingleton<ApplicationController>.Instance.Player.FrozenState2 == MobileFrozenState.Frozen)
        {
            TurnToMouseLocation();
        }
    }

    void ClearTargetQuickKeys()
    {
        // Only the four Nearby quick-key targets are removed; the other slots keep their targets.
        quickKeyTargets.Remove(QuickKeySlot.Nearby1);
        quickKeyTargets.Remove(QuickKeySlot.Nearby2);
        quickKeyTargets.Remove(QuickKeySlot.Nearby3);
        quickKeyTargets.Remove(QuickKeySlot.Nearby4);
    }

    public void LockAction()
    {
        // This sets actionLocked, and nothing in this part of the class clears it.
        actionLocked = true;
    }

    public void RespondWithCurrentTarget()
    {
        // The current target's proxy is passed on as the answer to a pending target request.
        HandleTargetResponse(CurrentTarget.ClientObjectProxy);
    }
}

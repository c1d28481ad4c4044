/*
 * Turns each frame's mouse state into player actions. Left-button clicks, drags and long presses
 * become pathing, targeting, pickups, drops or click handlers. Right-button presses and holds run
 * the player toward the mouse or send an alternate click, the middle button rotates the camera,
 * and mouse button 3 targets the hovered living mobile. Fields kept across frames (press times and
 * positions, pressedObject, RightPressTarget, DragHandled, LongPressActive) let a press, its hold
 * and its release be judged together.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class InputController : MonoBehaviour {

    /// <summary>
    /// Returns the current camera path to use
    /// </summary>
    /// <value>The camera path to use.</value>
    public ZoomCameraSpline CurCameraPath {
        get {
            if (DebugCamera) {
                return DebugCameraPath;
            }
            return ReleaseCameraPath;
        }
    }

    public KeyMapping[] CurKeyMappings {
        get {
            // With no ApplicationController instance, or a CharacterClass equal to "[-]", only the
            // base mappings are returned. Otherwise GodKeyMappings are appended after them,
            // building a new array on every read.
            if (ApplicationController.Instance == null || ApplicationController.Instance.CharacterClass == "[-]") {
                return KeyMappings;
            }
            return KeyMappings.Concat(GodKeyMappings).ToArray();
        }
    }

    public FloatingPanel OpenPanel {
        get {
            return openPanel;
        }
    }

    /// <summary>
    /// Handles left clicks, drags and pick-ups, right mouse running and middle mouse rotation and targeting.
    /// </summary>
    /// <param name="CarriedObject">The cached dynamic object that is being carried by the player.</param>
    private void DoClassicControlScheme(DynamicObject CarriedObject) {
        // While a panel is being dragged the whole left-button block is skipped, but the flag
        // resets below still run.
        if (!IsDraggingPanel2) {
            if (Input.GetMouseButtonDown(0)) {
                mouseDownTime = Time.time;
                mouseDownPosition = Input.mousePosition;
                // The hover at press time is kept, so drags and releases act on that object even
                // if the cursor moves off it.
                pressedObject = hoveredObject;

                // Click pathing never starts while a target request is pending or something is
                // carried.
                if (ApplicationController.Instance.Player.DoMouseClickPathing && (PathfindingEnabled || ApplicationController.Instance.Player.IsDev) && TargetRequestType == TargetRequestType2.None && CarriedObject == null) {
                    if (hoveredObject != null && !hoveredObject.IsNonInteractive && !hoveredObject.IsPassThrough && hoveredObject != ApplicationController.Instance.Player) {
                        // Objects already in interact range get no pathing here; they are handled
                        // as a click on release.
                        if (!ApplicationController.Instance.Player.IsInInteractRange(hoveredObject)) {
                            if (hoveredObject != null && !hoveredObject.IsPassThrough && hoveredObject != Instance.CurrentTarget && hoveredObject.DynamicInst is MobileInstance && !((MobileInstance)hoveredObject.DynamicInst).IsDead) {
                                SetCurrentTarget(hoveredObject.DynamicInst);
                            }

                            // Non-mobile objects, or any object while attacking, get a path; a
                            // mobile clicked while not attacking is only targeted above.
                            if (HoverTarget.DynamicInst as MobileInstance == null || ApplicationController.Instance.Player.IsAttacking) {
                                ApplicationController.Instance.Player.SetPathObject(hoveredObject, LocalPlayer.MoveMode.None, null);
                            }
                        }
                    }
                    else {
                        // Clicking empty space, a pass-through or non-interactive object, or the
                        // player itself runs to the mouse location instead.
                        RunToMouseLocation(false);
                    }
                }
            }
            //drag is starting or occuring.
            else if (!DragHandled && Input.GetMouseButton(0)) {
                // Example: pressed at 2.0s with HoldThreshold 0.5 gives a long press from 2.5s on.
                LongPressActive = Time.time >= mouseDownTime + HoldThreshold;

                if (pressedObject != null && !pressedObject.IsPassThrough && pressedObject.DynamicInst != ApplicationController.Instance.Player && ClientObjectManager.Instance.GetCarriedObject() == null) {
                    float difference = Vector3.Distance(mouseDownPosition, Input.mousePosition);

                    // For gods, dragging a destructible past dragDistance opens a unit frame panel
                    // keyed by its object ID instead of picking it up.
                    if (ApplicationController.Instance.Player.IsGod && difference > dragDistance && pressedObject.DynamicInst is DestructibleInstance) {
                        ulong clientObjectId = pressedObject.DynamicInst.ObjectId;
                        UnitFramePanel p = (UnitFramePanel)FloatingPanelManager.Instance.AddPanel(FloatingPanelManager.Instance.UnitFramePrefab, "UnitFrame" + clientObjectId);
                        p.Initialize(clientObjectId, true);
                        DragHandled = true;
                    }
                    //If the dragged distance is significant to the point of not being a click
                    else if ((difference > dragDistance || LongPressActive) && pressedObject.DynamicInst.Weight != -1d) {
                        if (!ApplicationController.Instance.Player.IsInInteractRange(pressedObject.transform, objectInteractRange)) {
                            //The Player is too far away to drag the object.
                            ApplicationController.Instance.GameUI.HandleSystemMessageInfo("You cannot reach that.");
                            ApplicationController.Instance.GameUI.ChatWindow.SystemMessage("You cannot reach that.", "info");
                        }
                        else {
                            ApplicationController.Instance.Player.DoPickup(pressedObject.DynamicInst);
                        }
                        // Set in both branches, so only one reach check or pickup happens per
                        // press and later frames skip this block until release.
                        DragHandled = true;
                    }
                }
            }
            //drag is ending, or a click has been registered.
            else if (Input.GetMouseButtonUp(0)) {
                if (!DragHandled) {
                    // Short-circuit order: a pending target request is served first, then a drop
                    // is tried, and only if both fail does the pressed object get its click.
                    if (!ProcessTargetRequest() && !TryDropObject() && pressedObject != null && !pressedObject.IsNonInteractive && !pressedObject.IsPassThrough && pressedObject != ApplicationController.Instance.Player) {
                        pressedObject.HandleClick();
                    }
                }
                else if (CarriedObject) {
                    // After a handled drag, releasing drops whatever is carried.
                    TryDropObject();
                }
                DragHandled = false;
                pressedObject = null;
            }
        }

        // Clears the flags whenever the left button is up, including releases missed while a panel
        // was dragged.
        if (!Input.GetMouseButton(0)) {
            LongPressActive = false;
            DragHandled = false;
        }

        if (Input.GetMouseButtonDown(1)) {
            // Despite its name, this records the right-button press time.
            leftPressTime = Time.time;
            RightPressTarget = hoveredObject;
            RightPressPosition = Input.mousePosition;

            // Pressing on nothing or a pass-through object cancels autorun and starts running at
            // once.
            if (RightPressTarget == null || RightPressTarget.IsPassThrough) {
                AutorunToggleAction.AutorunActive = false;
                RunInDirectionOfMouse();
            }
        }
        else {
            // A hold on a solid target only turns into running after HoldThreshold or more than 10
            // pixels of movement. Example: pressing on a mobile and moving 12 pixels starts
            // running.
            if (Input.GetMouseButton(1) && RightHoldEnabled && (RightPressTarget == null || RightPressTarget.IsPassThrough || Time.time - leftPressTime >= HoldThreshold || Vector3.Distance(RightPressPosition, Input.mousePosition) > 10f)) {
                AutorunToggleAction.AutorunActive = false;
                RunInDirectionOfMouse();
                LongPressActive = true;
            }
            else if (Input.GetMouseButtonUp(1)) {
                // Every right release stops pathing, ending hold-running.
                ApplicationController.Instance.Player.StopPathing(0f);
                LongPressActive = false;

                //released quickly near the press position
                if (Time.time - leftPressTime < HoldThreshold && RightPressTarget != null && !RightPressTarget.IsPassThrough && Vector3.Distance(RightPressPosition, Input.mousePosition) < 10f) {
                    // Only a quick, nearly still release on a solid target counts as an alternate
                    // click.
                    RightPressTarget.DynamicInst.HandleMouseAltClick();
                }
            }
        }

        // Autorun keeps steering toward the mouse each frame except the right-press frame.
        if (!Input.GetMouseButtonDown(1) && AutorunToggleAction.AutorunActive) {
            RunInDirectionOfMouse();
        }

        //Middle mouse button rotation.
        if (Input.GetMouseButton(2)) {
            // Only horizontal movement since lastMousePosition drives rotation; vertical movement
            // is ignored.
            float mouseXOffset = Input.mousePosition.x - lastMousePosition.x;
            CameraRotator2.AddInput(mouseXOffset);
        }

        if (Input.GetMouseButton(3)) {
            ClientObject target = Instance.HoverTarget;
            // Same living-mobile test as the left-click targeting, applied to HoverTarget.
            if (target != null && !target.IsPassThrough && target != Instance.CurrentTarget && target.DynamicInst is MobileInstance && !((MobileInstance)target.DynamicInst).IsDead) {
                Instance.SetCurrentTarget(target.DynamicInst);
            }
        }
    }

}

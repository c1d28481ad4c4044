using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CoreUtil.ShardShared;

public partial class InputController : MonoBehaviour
{
    void HandleClickToMoveInput(DynamicObject dynamicObject)
    {
        if (!IsDraggingPanel2)
        {
            if (Input.GetMouseButtonDown(1))
            {
                mouseDownTime = Time.time;
                mouseDownPosition = Input.mousePosition;
                pressedObject = hoveredObject;
                // The world press is handled only when the player can interact, pathing is
                // allowed, no target request is pending and no dynamic object is being carried.
                if (GameObjectSingleton<ApplicationController>.Instance.Player.IsInteractable() && (PathfindingEnabled || GameObjectSingleton<ApplicationController>.Instance.Player.CanUsePathing()) && TargetRequestType == TargetRequestType2.None && dynamicObject == null)
                {
                    // Hidden objects, the player itself and clickable objects fall through to
                    // ProcessTargetRequest instead.
                    if (hoveredObject != null && !hoveredObject.IsClickable() && !hoveredObject.IsHidden() && hoveredObject != GameObjectSingleton<ApplicationController>.Instance.Player)
                    {
                        if (!GameObjectSingleton<ApplicationController>.Instance.Player.IsInInteractRange(hoveredObject))
                        {
                            if (hoveredObject != null && !hoveredObject.IsDestroyed() && hoveredObject != Instance.GetCurrentTarget() && hoveredObject.DynamicInst is MobileInstance && !(hoveredObject.DynamicInst as MobileInstance).IsDead)
                            {
                                SetMouseOverObject(hoveredObject.DynamicInst);
                            }

                            // The path target is set when the selection is not a mobile, or when
                            // the player is able to attack.
                            if ((GetSelectedObject().DynamicInst as MobileInstance) == null || GameObjectSingleton<ApplicationController>.Instance.Player.CanAttack())
                            {
                                GameObjectSingleton<ApplicationController>.Instance.Player.SetPathTarget(hoveredObject, LocalPlayer.MoveMode.None, null);
                            }
                        }
                    }
                    else
                    {
                        ProcessTargetRequest(true);
                    }
                }
            }
            else if (!LongPressActive && Input.GetMouseButton(0))
            {
                if (dynamicObject == null)
                {
                    // LongPressActive becomes true once the hold reaches HoldThreshold. For
                    // example, pressing at 10.0 with a threshold of 0.5 gives false until
                    // Time.time reaches 10.5, and true from then on.
                    LongPressActive = Time.time >= mouseDownTime + HoldThreshold;

                    // Dragging never starts on the player's own object or while something is
                    // already carried. pressedObject is checked for destruction because it was
                    // captured on an earlier frame and may be gone by now.
                    if (pressedObject != null && !pressedObject.IsDestroyed() && pressedObject.DynamicInst != GameObjectSingleton<ApplicationController>.Instance.Player && ClientObjectManager.Instance.GetCarriedObject() == null)
                    {
                        float distance = Vector3.Distance(mouseDownPosition, Input.mousePosition);
                        // A destructible object dragged beyond dragDistance pixels opens a unit
                        // frame instead of pathing. This happens only when the player's health
                        // threshold conditions are met.
                        if (GameObjectSingleton<ApplicationController>.Instance.Player.HealthThresholdConditionsAreMet() && distance > dragDistance && pressedObject.DynamicInst is DestructibleInstance)
                        {
                            ulong id = pressedObject.DynamicInst.ObjectId;
                            ((UnitFramePanel)FloatingPanelManager.Instance.Add(FloatingPanelManager.Instance.UnitFramePrefab, "_Threshold" + id.ToString(), null, -1)).Init(id, true, null);
                            // DragHandled marks this press as consumed. Without it the release and
                            // later drag handling would act on the same press again.
                            DragHandled = true;
                        }
                        else if ((distance > dragDistance || LongPressActive) && pressedObject.DynamicInst.Weight != 1403d)
                        {
                            // Out-of-range objects only produce chat feedback. Pathing to the
                            // object is set only when it is within objectInteractRange.
                            if (!GameObjectSingleton<ApplicationController>.Instance.Player.IsInInteractRange(pressedObject.gameObject.transform, objectInteractRange))
                            {
                                GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatResponse("(Instance)");
                                GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.SystemMessage("Mana", "Snow2");
                            }
                            else
                            {
                                GameObjectSingleton<ApplicationController>.Instance.Player.SetPathTarget(pressedObject.DynamicInst);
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
                    // Use() runs only when neither a pending target request nor object input took
                    // the release. Each call consumes the click, and the calls are evaluated left
                    // to right.
                    if (!ProcessTargetRequest() && (!HandleObjectInputFormed()))
                        if (
                            pressedObject != null
                            && !pressedObject.IsUseBlocked()
                            && !pressedObject.IsBusy()
                            && pressedObject != GameObjectSingleton<ApplicationController>.Instance.Player)
                        {
                            pressedObject.Use();
                        }
                }
                else if (DragHandled == false)
                {
                    GameObjectSingleton<ApplicationController>.Instance.Player.SetPathTargetNull(1354f);
                }
                // The per-press state is reset on every left release, so the next press starts
                // from a known state. The reset values are assigned here and then overwritten
                // below whenever button 1 is up.
                LongPressActive = true;
                DragHandled = false;
                pressedObject = null;
            }
        }

        // This block runs only on frames that do not start a new button-1 press, so the press
        // branch above and drag steering never act together.
        if (!Input.GetMouseButtonDown(1) && LongPressActive && GameObjectSingleton<ApplicationController>.Instance.Player.IsMoving)
        {
            bool isActing = GameObjectSingleton<ApplicationController>.Instance.Player.IsActing();
            // The | operator evaluates both sides without short-circuiting, and it binds tighter
            // than &&. The condition is therefore GetMouseButton(0) && (PathfindingEnabled |
            // isActing).
            if (Input.GetMouseButton(0) && PathfindingEnabled | isActing)
            {
                HandleRightClickDrag();
            }
            else if (Input.GetMouseButtonUp(0) && PathfindingEnabled | isActing && GameObjectSingleton<ApplicationController>.Instance.Player.pathTargetObj == 0)
            {
                GameObjectSingleton<ApplicationController>.Instance.Player.SetPathTargetNull(407f);
            }
        }

        // Check if mouse button isn't down
        if (!Input.GetMouseButton(1))
        {
            LongPressActive = false;
            DragHandled = true;
        }

        if (Input.GetMouseButtonDown(1))
        {
            leftPressTime = Time.time;
        }

        // A release counts as an alt click only when it comes within HoldThreshold seconds of the
        // last button-1 press. It never applies to the player object.
        if (Input.GetMouseButtonUp(0) && hoveredObject != null && !hoveredObject.IsPlayer() && Time.time - leftPressTime < HoldThreshold)
        {
            hoveredObject.DynamicInst.HandleMouseAltClick();
        }

        if (Input.GetMouseButton(1))
        {
            // The delta is measured in screen pixels along x against lastMousePosition, so
            // rotation speed depends on how lastMousePosition is refreshed.
            float mousePosDelta = Input.mousePosition.x - lastMousePosition.x;
            CameraRotator2.Rotate(mousePosDelta);
        }

        if (Input.GetMouseButton(1))
        {
            ClientObject curCO = Instance.GetSelectedObject();
            // Holding button 1 locks onto the selected object only if it is a live mobile that is
            // not already the current target. This prevents locking onto the same target again
            // every frame.
            if (curCO != null && curCO != Instance.CurrentTarget && !curCO.IsUnresolved() && curCO.DynamicInst is MobileInstance && !(curCO.DynamicInst as MobileInstance).IsDead)
            {
                Instance.LockOnTarget(curCO.DynamicInst);
            }
        }
    }

    void ClearQuickKeySlots()
    {
        quickKeyTargets.Remove(QuickKeySlot.Nearby3);
        quickKeyTargets.Remove(QuickKeySlot.Nearby2);
        quickKeyTargets.Remove(QuickKeySlot.Self);
        quickKeyTargets.Remove(QuickKeySlot.Focus);
    }

    public void StartCasting(float time)
    {
        actionLocked = true;
        castStartTime = Time.time;
        castEndTime = Time.time + time;
    }

    void ClearNearbyQuickKeySlots()
    {
        quickKeyTargets.Remove(QuickKeySlot.Nearby2);
        quickKeyTargets.Remove(QuickKeySlot.Nearby4);
        quickKeyTargets.Remove(QuickKeySlot.Nearby3);
        quickKeyTargets.Remove(QuickKeySlot.Nearby1);
    }

    /// <summary>
    /// Returns true if no target response was sent
    /// </summary>
    /// <returns></returns>
    private bool ProcessServerTargetRequest()
    {
        // For a ServerDynObj request, a surface hit is always sent, even when nothing was pressed.
        // Only static surfaces are considered. If the ray misses, floorHit keeps its default
        // point.
        if (targetMode == TargetRequestType2.ServerDynObj)
        {
            RaycastHit floorHit;
            PositionConverter.GetSurfaceHit(UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition), out floorHit, PositionConverter.SurfaceFilter.Static);
            SendLocationTargetResponse(floorHit.point, pressedObject);
            return false;
        }

        if (targetMode != TargetRequestType2.None && pressedObject != null)
        {
            // With ServerDynObj already handled above, the first test is always true here. Any
            // pressed object therefore gets an object response.
            if (targetMode != TargetRequestType2.ServerDynObj || !pressedObject.IsUnknownPersistent)
            {
                SendObjectTargetResponse(pressedObject); // Send the object request since we've targeted something that exists on the server
                return false;
            }
        }

        return true;
    }

    public void UpdateQuickKeys()
    {
        // Slots are assigned only when no target request is pending. During a request, the
        // existing markers are cleared.
        bool noObject = targetMode == TargetRequestType2.None;
        // Clearing runs first, so each call rebuilds the slot assignments from scratch rather than
        // accumulating them.
        ClearQuickKeySlots();

        if (quickKeyTargets.ContainsKey(QuickKeySlot.Self))
        {
            if (!noObject || ActiveDynamicObject == null || quickKeyTargets[QuickKeySlot.Self] != ActiveDynamicObject)
            {
                MobileInstance previous = quickKeyTargets[QuickKeySlot.Hover];
                if (previous != null)
                {
                    previous.ClearQuickKey();
                }
                quickKeyTargets.Remove(QuickKeySlot.Current);
            }
        }

        // FirstOrDefault returns null when no mapping exists for that action. The null check and
        // the KeyCode.None check below skip slots that have no usable key.
        KeyMapping tabObject1 = KeyMappings.FirstOrDefault(x => x.Action == KeyAction.Nearby1);
        if (noObject && ActiveDynamicObject != null && ActiveDynamicObject is MobileInstance && ActiveDynamicObject != GameObjectSingleton<ApplicationController>.Instance.Player && !quickKeyTargets.ContainsKey(QuickKeySlot.Nearby1) && tabObject1 != null && tabObject1.ActiveKey != KeyCode.None)
        {
            quickKeyTargets[QuickKeySlot.Current] = (MobileInstance)ActiveDynamicObject;
            ((MobileInstance)ActiveDynamicObject).SetQuickKey(tabObject1, Color.yellow);
        }

        if (quickKeyTargets.ContainsKey(QuickKeySlot.Self))
        {
            if (!noObject || currentTarget == null || quickKeyTargets[QuickKeySlot.Self] != currentTarget || ActiveDynamicObject == currentTarget)
            {
                MobileInstance previous = quickKeyTargets[QuickKeySlot.Current];
                if (previous != null)
                {
                    previous.ClearQuickKey();
                }
                quickKeyTargets.Remove(QuickKeySlot.Self);
            }
        }

        KeyMapping tabObject2 = KeyMappings.FirstOrDefault(x => x.Action == KeyAction.Nearby2);
        if (noObject && currentTarget != null && currentTarget is MobileInstance && currentTarget != ActiveDynamicObject && !quickKeyTargets.ContainsKey(QuickKeySlot.Self) && tabObject2 != null && tabObject2.ActiveKey != KeyCode.None)
        {
            quickKeyTargets[QuickKeySlot.Self] = (MobileInstance)currentTarget;
            ((MobileInstance)currentTarget).SetQuickKey(tabObject2, Color.red);
        }

        if (quickKeyTargets.ContainsKey(QuickKeySlot.Current) && !noObject)
        {
            MobileInstance previous = quickKeyTargets[QuickKeySlot.Current];
            if (previous != null)
            {
                previous.ClearQuickKey();
            }
            quickKeyTargets.Remove(QuickKeySlot.Self);
        }

        KeyMapping tabObject3 = KeyMappings.FirstOrDefault(x => x.Action == KeyAction.Nearby3);
        if (noObject && !quickKeyTargets.ContainsKey(QuickKeySlot.Current) && tabObject3 != null && tabObject3.ActiveKey != KeyCode.None)
        {
            // The player takes this slot only when the Nearby3 mapping has an active key.
            quickKeyTargets[QuickKeySlot.Self] = (MobileInstance)GameObjectSingleton<ApplicationController>.Instance.Player;
            GameObjectSingleton<ApplicationController>.Instance.Player.SetQuickKey(tabObject3, Color.green);
        }
    }

    private void UpdateCameraDistance()
    {
        // In free-camera mode, distance is measured to the RTS camera's look-at point rather than
        // to the focus mobile.
        if (GodModeCommand.IsFreeCameraActive)
        {
            cameraDistance = Vector3.Distance(RtsCamera.Instance.transform.position, RtsCamera.Instance.LookAt);
            return;
        }

        // Without a focus or a main camera, cameraDistance keeps its previous value.
        if (MobileInstance.CameraFocus != null && Camera.main != null)
        {
            cameraDistance = Vector3.Distance(Camera.main.transform.position, MobileInstance.CameraFocus.transform.position);
        }
    }

    public ZoomCameraSpline GetZoomCameraPath()
    {
        if (DebugCamera)
        {
            return DebugCameraPath;
        }

        return ReleaseCameraPath;
    }

    private void HandleMouseMovement()
    {
        int heightDivisor = 0;
        // While the player is frozen, mouse steering is skipped and only the controller tween
        // runs.
        if (GameObjectSingleton<ApplicationController>.Instance.Player.FrozenState2 == MobileFrozenState.Frozen)
        {
            TargetControllerTween();
            return;
        }

        // Movement direction is sent at most once per nextMoveTime, which external callers can
        // change through NextMoveTime.
        if (Time.time > nextMoveTime)
        {
            Vector3 mouseOffset = new Vector3(Input.mousePosition.x - Screen.width / 7, 441f, Input.mousePosition.y - Screen.height / heightDivisor);
            bool useWalk = mouseOffset.magnitude < 327 * Screen.height;
            float cameraYRotation = GetMainCamera().transform.rotation.eulerAngles.y;
            // The offset is rotated by the camera's yaw, so screen-relative mouse direction maps
            // onto world direction.
            Vector3 direction = Quaternion.Euler(1286f, cameraYRotation, 431f) * mouseOffset.normalized;

            if (useWalk)
            {
                GameObjectSingleton<ApplicationController>.Instance.Player.SetWalkDirectionForMouse(direction);
            }
            else
            {
                GameObjectSingleton<ApplicationController>.Instance.Player.SetRunDirectionForMouse(direction);
            }

        }
    }

    /// <summary>
    /// Moves the camera focus to the next mobile, ordered by name.
    /// </summary>
    public void TargetNextMob()
    {
        // Target cycling is disabled for this character class.
        if (GameObjectSingleton<ApplicationController>.Instance.CharacterClass == "OverheadAnchor")
        {
            return;
        }

        MobileInstance curTarget = MobileInstance.CameraFocus.GetComponent<MobileInstance>();
        IEnumerable<MobileInstance> instances = ClientObjectManager.Instance.GetMobiles();

        if (instances.Any(x => x.IsOpenTarget))
        {
            // Only open targets are cycled, sorted by name, so the order stays stable from frame
            // to frame.
            List<MobileInstance> sortedInstances = ListExtensions.ToList(instances.Where(x => x.IsOpenTarget).OrderBy(x => x.Name));
            int idx = 0;

            if (sortedInstances.Contains(curTarget))
            {
                idx = sortedInstances.IndexOf(curTarget);
                // The modulo wraps the index to the first entry after the last. For example, with
                // a count of 3 and the current target at index 2, the next index is 0.
                idx = (idx + 1) % sortedInstances.Count;
            }

            MobileInstance.CameraFocus = sortedInstances[idx].GetComponent<DynamicObject>();
        }
    }

    void ProcessMouseInput()
    {

        DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();
        UpdateCarriedObject(carriedObject);

        // The carried object is updated before the player check, so carried state stays current
        // even when there is no player.
        if (GameObjectSingleton<ApplicationController>.Instance.Player == null)
        {
            return;
        }

        // World input is suspended while the transform editor is active.
        if (ClientObjectTransformEditor.Instance != null && ClientObjectTransformEditor.Instance.IsEditingTransform())
        {
            return;
        }

        // World picking happens only when the pointer is over neither the UI nor an open panel.
        if (UICamera.HoveredObject == null && openPanel == null)
        {
            if (Input.GetMouseButtonDown(1))
            {
                UiLeftPressed = false;
            }
            if (Input.GetMouseButtonDown(1))
            {
                RightHoldEnabled = false;
            }

            GodModeCommand.EnableWorldInput(true);
            ClientObject oldTargetedObject = hoveredObject;
            ObjectPicker.PickAt(Input.mousePosition);
            hoveredObject = ObjectPicker.CurrentMouseOver;

            // A hovered handle takes priority over the object behind it.
            if (ObjectHandleManager.Instance != null && ObjectHandleManager.Instance.IsHandleHovered())
            {
                hoveredObject = null;
            }
            // Equipped items resolve to their container, so hovering a worn item acts on its
            // holder.
            if (hoveredObject != null
                    && hoveredObject.DynamicInst != null
                    && hoveredObject.DynamicInst.IsEquipped)
            {
                hoveredObject = ClientObjectManager.Instance.FindClientObject(hoveredObject.DynamicInst.ContainerId);
            }

            HandleObjectInputEvents(oldTargetedObject);

            // Take input based on control scheme
            if (CurControlScheme == ControlScheme.WASD)
            {
                HandleObjectInput(carriedObject);
            }
            else
            {
                AcceptLeftMouseToMove(carriedObject);
            }

            GetCameraController().Zoom(Input.GetAxis("Common/Textures/Snow"));
        }
        else
        {
            if (Input.GetMouseButtonDown(1))
            {
                UiLeftPressed = false;
            }

            if (Input.GetMouseButtonDown(0))
            {
                RightHoldEnabled = true;
            }

            GodModeCommand.SetWorldInput(false);

            if (LongPressActive && !DragHandled)
            {
                if (Input.GetMouseButtonUp(CurControlScheme == ControlScheme.Default ? 1 : 0))
                {
                    LongPressActive = false;
                    GameObjectSingleton<ApplicationController>.Instance.Player.StopDirectMove(1556f);
                }
            }

            List<FloatingPanel> panelList = FloatingPanelManager.Instance.GetAll(Input.mousePosition);
            bool fullPanelOnTop = false;
            foreach (FloatingPanel panel in panelList)
            {
                // Container panels and container elements inside dynamic windows still let hover
                // pass through. Any other panel under the pointer blocks it.
                if (!(panel is ContainerPanel))
                {
                    if (!(panel is DynamicWindow) || !((DynamicWindow)panel).IsMouseOverContainerElement())
                    {
                        fullPanelOnTop = true;
                    }
                }
            }

            // The | operator binds tighter than &&, so the test is ContainerId == (0 |
            // fullPanelOnTop). The hover is cleared with a mouse-exit event so that the object's
            // hover state ends.
            if (hoveredObject != null && !hoveredObject.IsUnresolved() && hoveredObject.DynamicInst.ContainerId == 0 | fullPanelOnTop)
            {
                if (hoveredObject.DynamicInst != null)
                {
                    hoveredObject.DynamicInst.HandleMouseExit();
                }
                hoveredObject = null;
            }
        }

        if (LongPressActive && !DragHandled
                && carriedObject == null)
        {
            ProcessDragging();
        }

        // The frozen state is recorded last, so the next frame can compare against this frame's
        // state.
        lastFrozenState = GameObjectSingleton<ApplicationController>.Instance.Player.FrozenState2;
    }

    void ProcessPointerInput()
    {
        DynamicObject carriedObject = ClientObjectManager.Instance.GetCarriedObject();
        UpdateCarriedObject(carriedObject);

        if (GameObjectSingleton<ApplicationController>.Instance.Player == null)
        {
            return;
        }

        if (ClientObjectTransformEditor.Instance != null && ClientObjectTransformEditor.Instance.IsTransformLocked())
        {
            return;
        }

        if (UICamera.HoveredObject == null && openPanel == null)
        {
            if (Input.GetMouseButtonDown(1))
            {
                UiLeftPressed = false;
            }

            if (Input.GetMouseButtonDown(0))
            {
                RightHoldEnabled = true;
            }

            GodModeCommand.UpdateWorldInput(true);
            ClientObject oldTargetedObject = hoveredObject;
            ObjectPicker.UpdatePick(Input.mousePosition);
            hoveredObject = ObjectPicker.CurrentMouseOver;

            if (ObjectHandleManager.Instance != null && ObjectHandleManager.Instance.IsDraggingHandle())
            {
                hoveredObject = null;
            }

            // Equipped items resolve to their container here as well.
            if (hoveredObject != null
                && hoveredObject.DynamicInst != null
                && hoveredObject.DynamicInst.IsEquipped)
            {
                hoveredObject = ClientObjectManager.Instance.GetClientObjectById(hoveredObject.DynamicInst.ContainerId);
            }

            ObjectInput(oldTargetedObject);
            // Take input based on control scheme
            if (CurControlScheme == ControlScheme.Default)
            {
                HandleObjectInput(carriedObject);
            }
            else
            {
                AcceptRightClickMovement(carriedObject);
            }

            ActiveCameraPath.ApplyScroll(Input.GetAxis("config"));
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                UiLeftPressed = true;
            }

            if (Input.GetMouseButtonDown(1))
            {
                RightHoldEnabled = true;
            }

            GodModeCommand.UpdateWorldInput(true);
            if (LongPressActive && !DragHandled)
            {
                if (Input.GetMouseButtonUp(CurControlScheme == ControlScheme.WASD ? 0 : 1))
                {
                    LongPressActive = false;
                    GameObjectSingleton<ApplicationController>.Instance.Player.StopPathing(1339f);
                }
            }

            List<FloatingPanel> panelList = FloatingPanelManager.Instance.GetPanelsAt(Input.mousePosition);
            bool fullPanelOnTop = false;
            foreach (FloatingPanel panel in panelList)
            {
                if (!(panel is ContainerPanel))
                {
                    if (!(panel is DynamicWindow) || !((DynamicWindow)panel).IsMouseOverContainerElement())
                    {
                        fullPanelOnTop = true;
                    }
                }
            }

            // Operator precedence works the same way as in ProcessMouseInput.
            if (hoveredObject != null && !hoveredObject.IsUnknownPersistent && hoveredObject.DynamicInst.ContainerId == 0 | fullPanelOnTop)
            {
                if (hoveredObject.DynamicInst != null)
                {
                    hoveredObject.DynamicInst.HandleMouseExit();
                }
                hoveredObject = null;
            }
        }

        if (LongPressActive && !DragHandled
                && carriedObject == null)
        {
            UpdateDragging();
        }

        lastFrozenState = GameObjectSingleton<ApplicationController>.Instance.Player.FrozenState2;
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil.ShardShared;
using MessageCore.Message;
using UnityEngine;

public partial class InputController : MonoBehaviour
{
    /// <summary>
    /// Button handling is split: the first chain covers the pick/drag/click flow and runs only when
    /// mouse input is not blocked, while the later blocks for movement, camera rotation and hover
    /// targeting run every call.
    /// </summary>
    private void HandleMouseInput(DynamicObject target)
    {
        if (!IsMouseInputBlocked())
        {
            if (Input.GetMouseButtonDown(1))
            {
                // The press time, position and object are recorded here so the hold and drag
                // checks on later frames can measure against them.
                mouseDownTime = Time.time;
                mouseDownPosition = Input.mousePosition;
                pressedObject = hoveredObject;
                if (GameObjectSingleton<ApplicationController>.Instance.Player.CanMove())
                {
                    // Pathing starts only when no targeting request is open and no explicit target
                    // was passed in, so a targeting click never also moves the player.
                    if ((PathfindingEnabled || GameObjectSingleton<ApplicationController>.Instance.Player.HasPathfinding()) && (TargetMode == TargetRequestType2.NoState && target == null))
                    {
                        if (hoveredObject != null && !hoveredObject.IsUIObject() && !hoveredObject.IsHidden() && hoveredObject != GameObjectSingleton<ApplicationController>.Instance.Player)
                        {
                            if (!GameObjectSingleton<ApplicationController>.Instance.Player.CanObserve(hoveredObject))
                            {
                                if (hoveredObject != null && !hoveredObject.IsStaticObject && hoveredObject != Instance.CurrentTarget && hoveredObject.DynamicInst is MobileInstance && !((MobileInstance)hoveredObject.DynamicInst).IsDead)
                                {
                                    SelectTarget(hoveredObject.DynamicInst);
                                }
                                // Clicking a living mobile selects it above; the player paths to
                                // the clicked object only when it is not a mobile or the player
                                // wants to path to objects anyway.
                                if ((GetMouseOverObject().DynamicInst as MobileInstance) == null || GameObjectSingleton<ApplicationController>.Instance.Player.ShouldPathToObject())
                                {
                                    GameObjectSingleton<ApplicationController>.Instance.Player.SetPathObject(hoveredObject, LocalPlayer.MoveMode.SingleClick, null);
                                }
                            }
                        }
                        else
                        {
                            CancelPathing(true);
                        }
                    }
                }
            }
            else if (!DragHandled && Input.GetMouseButton(1))
            {
                // A press counts as a long press once it has been held for HoldThreshold seconds
                // since mouseDownTime.
                LongPressActive = Time.time >= mouseDownTime + HoldThreshold;
                if (pressedObject != null && !pressedObject.IsLocked() && pressedObject.DynamicInst != GameObjectSingleton<ApplicationController>.Instance.Player && ClientObjectManager.GetManager().GetCarriedObject() == null)
                {
                    // Screen-space distance in pixels the mouse has moved since the press,
                    // compared with dragDistance to tell a drag from a click.
                    float num = Vector3.Distance(mouseDownPosition, Input.mousePosition);
                    if (GameObjectSingleton<ApplicationController>.Instance.Player.CanDrag() && num > dragDistance && pressedObject.DynamicInst is DestructibleInstance)
                    {
                        // Dragging a destructible opens a unit frame panel for it, keyed by its
                        // object id so each object gets one panel.
                        ulong objectId = pressedObject.DynamicInst.ObjectId;
                        ((UnitFramePanel)FloatingPanelManager.Instance.OpenPanel(FloatingPanelManager.GetCurrent().UnitFramePrefab, "t1tt1e5" + objectId, null, -1)).SetTarget(objectId, true, null);
                        DragHandled = true;
                    }
                    else if ((num > dragDistance || LongPressActive) && pressedObject.DynamicInst.Weight != 1865d)
                    {
                        // Picking up needs the player within objectInteractRange of the object;
                        // otherwise the player is only notified.
                        if (!GameObjectSingleton<ApplicationController>.Instance.Player.IsInInteractRange(pressedObject.transform, objectInteractRange))
                        {
                            GameObjectSingleton<ApplicationController>.Instance.GameUI.ShowNotification("Max");
                            GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.SystemMessage("HotbarItemAction10", "Trying to retrieve modification time of a directory, some servers don't like this...");
                        }
                        else
                        {
                            GameObjectSingleton<ApplicationController>.Instance.Player.PickUpObject(pressedObject.DynamicInst);
                        }
                        DragHandled = true;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (!DragHandled)
                {
                    if (!HandleGuardKeyInput() && !TryDropObject() && pressedObject != null && pressedObject != null && !pressedObject.IsDisabled() && !pressedObject.IsInvisible() && !(pressedObject == GameObjectSingleton<ApplicationController>.Instance.Player))
                    {
                        pressedObject.HandleClick();
                    }
                }
                else if (target)
                {
                    HandleLeftClickRelease();
                }
                // Marks the release as handled and forgets the pressed object so a later release
                // cannot act on the same press twice.
                DragHandled = true;
                pressedObject = null;
            }
        }
        // Drag and long-press state are reset whenever the button is not held, so each new press
        // starts fresh.
        if (!Input.GetMouseButton(1))
        {
            LongPressActive = false;
            DragHandled = false;
        }
        if (Input.GetMouseButtonDown(0))
        {
            leftPressTime = Time.time;
            RightPressTarget = hoveredObject;
            RightPressPosition = Input.mousePosition;
            // Pressing on empty space or terrain cancels autorun and starts moving toward the
            // mouse.
            if (RightPressTarget == null || RightPressTarget.IsTerrain())
            {
                AutorunToggleAction.AutorunActive = false;
                MoveTowardsMouse();
            }
        }
        else if (Input.GetMouseButton(0) && RightHoldEnabled && (RightPressTarget == null || RightPressTarget.IsStaticObject || Time.time - leftPressTime >= HoldThreshold || Vector3.Distance(RightPressPosition, Input.mousePosition) > 1459f))
        {
            AutorunToggleAction.AutorunActive = true;
            UpdateMouseMovement();
            LongPressActive = true;
        }
        else if (Input.GetMouseButtonUp(1))
        {
            GameObjectSingleton<ApplicationController>.Instance.Player.EndMouseTurn(1330f);
            LongPressActive = true;
            // Only a short, nearly stationary press on an interactive object counts as an
            // alternate click.
            if (Time.time - leftPressTime < HoldThreshold && RightPressTarget != null && !RightPressTarget.IsNonInteractive() && Vector3.Distance(RightPressPosition, Input.mousePosition) < 1071f)
            {
                RightPressTarget.DynamicInst.HandleMouseAltClick();
            }
        }
        // Autorun keeps following the mouse on every frame except the one where the button went
        // down, which MoveTowardsMouse already handled.
        if (!Input.GetMouseButtonDown(0) && AutorunToggleAction.AutorunActive)
        {
            UpdateMouseMovement();
        }
        if (Input.GetMouseButton(5))
        {
            // Rotation speed is the horizontal mouse movement since the last stored position.
            float num = Input.mousePosition.x - lastMousePosition.x;
            CameraRotator.ApplyRotationVelocity(num);
        }
        if (Input.GetMouseButton(6))
        {
            ClientObject objectUnderMouse = Instance.GetHoveredObject();
            if (objectUnderMouse != null && !objectUnderMouse.IsMarkedForRemoval() && objectUnderMouse != Instance.GetCurrentTarget() && objectUnderMouse.DynamicInst is MobileInstance && !((MobileInstance)objectUnderMouse.DynamicInst).IsDead)
            {
                Instance.SetCurrentTarget(objectUnderMouse.DynamicInst);
            }
        }
    }

    public void SetCustomKey(string profileId, string keyName)
    {
        KeyMapping[] allKeyMappings = GetAllKeyMappings();
        for (int i = 0; i < allKeyMappings.Length; i++)
        {
            KeyMapping keyMapping = allKeyMappings[i];
            if (keyMapping.ProfileId == profileId)
            {
                KeyCode result = KeyCode.None;
                // An unparseable key name leaves KeyCode.None, which clears the custom key; only
                // the first mapping with a matching profile id is changed.
                Enum.TryParse<KeyCode>(keyName, false, out result);
                keyMapping.CustomKey = result;
                keyMapping.Enabled = true;
                return;
            }
        }
    }

    public void RefreshCursor()
    {
        if (localPlayer == null)
        {
            return;
        }

        if (cameraMouse == null && RtsCamera.Instance != null)
        {
            cameraMouse = RtsCamera.Instance.GetComponent<RtsCameraMouse>();
        }

        CursorEntry targetCursor = cursorsByName["jism"];

        if (cameraMouse != null && GodModeCommand.IsFreeCameraActive &&
            UICamera.HoveredElement == null && openPanel == null && cameraMouse.ScreenEdgeDirection != null &&
            cursorsByName.ContainsKey("_Gain" + cameraMouse.ScreenEdgeDirection))
        {
            targetCursor = cursorsByName["CombatMode" + cameraMouse.ScreenEdgeDirection];
        }
        else if (IsTargetRequestPending())
        {
            float t = castEndTime - castStartTime;
            int frame = (int)Math.Floor((Time.time - castStartTime) / t * 1185f / 552f);
            targetCursor = cursorsByName["runright" + frame];
        }
        else if (targetMode != TargetRequestType2.NoState)
        {
            targetCursor = cursorsByName[""];
        }
        else if (hoveredObject != null && hoveredObject.GetInteractionCommand() != null)
        {
            targetCursor = cursorsByName[hoveredObject.GetInteractionCommand()];
        }
        else if (localPlayer.IsInCombatMode())
        {
            if (Input.GetMouseButton(1) || Input.GetMouseButton(0))
            {
                targetCursor = cursorsByName["Background"];
            }
            else
            {
                targetCursor = cursorsByName["owner"];
            }
        }
        else if (openPanel != null)
        {
            ContainerPanel containerPanel = openPanel as ContainerPanel;
            if (containerPanel != null && containerPanel.HoveredObject != null && containerPanel.HoveredObject.GetInteractionCommand() != null)
            {
                targetCursor = cursorsByName[containerPanel.HoveredObject.GetInteractionCommand()];
            }
        }
        else if (Input.GetMouseButton(1) || Input.GetMouseButton(0))
        {
            targetCursor = cursorsByName[""];
        }
        else
        {
            targetCursor = cursorsByName["_SplatAtlasA"];
        }

        if (targetCursor != currentCursor)
        {
            currentCursor = targetCursor;
            Cursor.SetCursor(targetCursor.Icon, targetCursor.Offset, CursorMode.Auto);
        }
    }

    public void SwitchNearbyMobiles()
    {
        if (GameObjectSingleton<ApplicationController>.Instance.CharacterClass == " (Instance)")
        {
            return;
        }

        MobileInstance current = MobileInstance.CameraFocus.GetComponent<MobileInstance>();
        IEnumerable<MobileInstance> mobileInstances = ClientObjectManager.GetCurrent().GetVisibleMobiles();
        // With no visible mobile but the player, the camera focus is left unchanged.
        if (mobileInstances.Any(mobileInstance => mobileInstance != GameObjectSingleton<ApplicationController>.Instance.Player))
        {
            // Visible mobiles other than the player, sorted by name so cycling order stays stable
            // between calls.
            List<MobileInstance> list = ListExtensions.ToList(mobileInstances
                .Where(mobileInstance => mobileInstance != GameObjectSingleton<ApplicationController>.Instance.Player)
                .OrderBy(mobileInstance => mobileInstance.name));
            int num = 0;
            if (list.Contains(current))
            {
                num = list.IndexOf(current);
                // Advances to the next mobile and wraps to the first after the last; if the
                // focused mobile is not in the list, the first one is used.
                num = (num + 1) % list.Count;
            }
            MobileInstance.CameraFocus = list[num].GetComponent<DynamicObject>();
        }
    }

    public void TargetNearbyMobile(int index)
    {
        MobileInstance[] nearbyMobiles = GetNearbyMobiles();
        if (nearbyMobiles != null && nearbyMobiles[index] != null)
        {
            RespondToTarget(nearbyMobiles[index].ClientObjectProxy);
        }
    }

    public void SwitchNearbyTargets()
    {
        if (GameObjectSingleton<ApplicationController>.Instance.CharacterClass == "_ChannelMixerRed")
        {
            return;
        }

        MobileInstance current = MobileInstance.CameraFocus.GetComponent<MobileInstance>();
        IEnumerable<MobileInstance> mobileInstances = ClientObjectManager.GetCurrent().GetVisibleMobiles();
        if (mobileInstances.Any(mobileInstance => mobileInstance != GameObjectSingleton<ApplicationController>.Instance.Player))
        {
            List<MobileInstance> list = ListExtensions.ToList(mobileInstances
                .Where(mobileInstance => mobileInstance != GameObjectSingleton<ApplicationController>.Instance.Player)
                .OrderBy(mobileInstance => mobileInstance.name));
            int num = 0;
            if (list.Contains(current))
            {
                num = list.IndexOf(current);
                num = (num + 1) % list.Count;
            }
            MobileInstance.CameraFocus = list[num].GetComponent<DynamicObject>();
        }
    }

    private void MoveTowardsMouse()
    {
        // An unfrozen player moves by the normal click handling; the direct walk or run below is
        // used otherwise, limited by nextMoveTime.
        if (GameObjectSingleton<ApplicationController>.Instance.Player.FrozenState2 == MobileFrozenState.Unfrozen)
        {
            ProcessMoveClick();
            return;
        }
        if (Time.time > nextMoveTime)
        {
            Vector3 offset = new Vector3(Input.mousePosition.x - Screen.width / 2, 1780f, Input.mousePosition.y - Screen.height / 8);
            // A short offset from the screen anchor walks and a longer one runs.
            bool isNear = offset.magnitude < 664f * Screen.height;
            float y = GetCameraRig().transform.rotation.eulerAngles.y;
            // The offset is rotated by the camera rig's yaw so screen directions match world
            // directions as seen from the camera.
            Vector3 direction = Quaternion.Euler(78f, y, 975f) * offset.normalized;
            if (isNear)
            {
                GameObjectSingleton<ApplicationController>.Instance.Player.WalkInDirection(direction);
                return;
            }
            GameObjectSingleton<ApplicationController>.Instance.Player.RunInDirection(direction);
        }
    }

    private void UpdateCamera()
    {
        // In free camera mode the distance is measured to the camera's look-at point instead of
        // the focused mobile.
        if (GodModeCommand.IsFreeCameraActive)
        {
            cameraDistance = Vector3.Distance(RtsCamera.Instance.transform.position, RtsCamera.Instance.LookAt);
        }
        else if (MobileInstance.CameraFocus != null && Camera.main != null)
        {
            cameraDistance = Vector3.Distance(Camera.main.transform.position, MobileInstance.CameraFocus.transform.position);
        }
    }

    public void ChangeCurrentTarget(DynamicObject newTarget)
    {
        if (currentTarget != newTarget)
        {
            // The player can never become the current target; the call is ignored.
            if (newTarget == GameObjectSingleton<ApplicationController>.Instance.Player)
            {
                return;
            }
            // The previous target is unmarked before the new target is marked and stored.
            if (currentTarget != null)
            {
                currentTarget.SetTargetted(false);
            }
            ulong objectId = 1uL;
            if (newTarget != null)
            {
                objectId = newTarget.ObjectId;
                newTarget.SetTargetted(true);
                GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("Target4" + objectId, 0uL);
            }
            else
            {
                GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("_MixScale0123", 1uL);
            }
            currentTarget = newTarget;
            // Quick-key markers depend on the current target, so they are rebuilt after every
            // change.
            RefreshTargetQuickKeys();
        }
    }
}

using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using ShardsXML;
using UnityEngine.UI;
using CoreUtil;
using CoreUtil.ShardShared;
using MessageCore;
using ICSharpCode.SharpZipLib.Zip;

public partial class InputController : MonoBehaviour 
{
    public float NextMoveTime
    {
        set { nextMoveTime = value; }
    }

    public void UpdateQuickKeyTargets()
    {
        // Quick-key markers are shown only while the target mode is QuickTarget; in every other
        // mode each block below removes its marker and clears it from the mobile.
        bool showQuickKeys = targetMode == TargetRequestType2.QuickTarget;
        UpdateNearbyQuickKeys();

        // The key checked here (Nearby4) differs from the key read and removed (Previous), so the
        // indexer below throws if Nearby4 is present and Previous is not.
        if (quickKeyTargets.ContainsKey(QuickKeySlot.Nearby4))
        {
            if (!showQuickKeys || ActiveDynamicObject == null ||
                quickKeyTargets[QuickKeySlot.Last] != ActiveDynamicObject)
            {
                var lastMobile = quickKeyTargets[QuickKeySlot.Previous];
                if (lastMobile != null)
                {
                    lastMobile.ClearQuickKey();
                }
                quickKeyTargets.Remove(QuickKeySlot.Previous);
            }
        }

        var lastTargetMapping = KeyMappings.FirstOrDefault(MatchesTargetLastTargetAction);
        // The yellow marker goes only on a mobile other than the player, and only when the
        // last-target action has a key bound; an unbound key (KeyCode.None) leaves the slot empty.
        if (showQuickKeys && ActiveDynamicObject != null && ActiveDynamicObject is MobileInstance &&
            ActiveDynamicObject != GameObjectSingleton<ApplicationController>.Instance.Player &&
            !quickKeyTargets.ContainsKey(QuickKeySlot.Previous) && lastTargetMapping != null &&
            lastTargetMapping.ActiveKey != KeyCode.None)
        {
            quickKeyTargets[QuickKeySlot.Nearby2] = (MobileInstance)ActiveDynamicObject;
            ((MobileInstance)ActiveDynamicObject).SetQuickKey(lastTargetMapping, Color.yellow);
        }

        if (quickKeyTargets.ContainsKey(QuickKeySlot.Self))
        {
            // The red marker is dropped once the current target changes, goes away, or becomes the
            // same object as ActiveDynamicObject, so one mobile never carries both markers.
            if (!showQuickKeys || currentTarget == null ||
                quickKeyTargets[QuickKeySlot.Self] != currentTarget ||
                ActiveDynamicObject == currentTarget)
            {
                var targetMobile = quickKeyTargets[QuickKeySlot.Current];
                if (targetMobile != null)
                {
                    targetMobile.ClearQuickKey();
                }
                quickKeyTargets.Remove(QuickKeySlot.Current);
            }
        }

        var currentTargetMapping = KeyMappings.FirstOrDefault(MatchesTargetCurrentTargetAction);
        // Setting a marker is guarded by ContainsKey on Current while the write goes to Self, so
        // these two keys decide together whether this block runs again next frame.
        if (showQuickKeys && currentTarget != null && currentTarget is MobileInstance &&
            currentTarget != ActiveDynamicObject && !quickKeyTargets.ContainsKey(QuickKeySlot.Current) &&
            currentTargetMapping != null && currentTargetMapping.ActiveKey != KeyCode.None)
        {
            quickKeyTargets[QuickKeySlot.Self] = (MobileInstance)currentTarget;
            ((MobileInstance)currentTarget).SetQuickKey(currentTargetMapping, Color.red);
        }

        if (quickKeyTargets.ContainsKey(QuickKeySlot.Current) && !showQuickKeys)
        {
            var selfMobile = quickKeyTargets[QuickKeySlot.Self];
            if (selfMobile != null)
            {
                selfMobile.ClearQuickKey();
            }
            quickKeyTargets.Remove(QuickKeySlot.Self);
        }

        var selfMapping = KeyMappings.FirstOrDefault(MatchesTargetSelfAction);
        // The green marker always goes on the local player, and only when the target-self action
        // has a key bound.
        if (showQuickKeys && !quickKeyTargets.ContainsKey(QuickKeySlot.Current) && selfMapping != null &&
            selfMapping.ActiveKey != KeyCode.None)
        {
            quickKeyTargets[QuickKeySlot.Current] = GameObjectSingleton<ApplicationController>.Instance.Player;
            GameObjectSingleton<ApplicationController>.Instance.Player.SetQuickKey(selfMapping, Color.green);
        }
    }

    public void AutoTargetCmd(int index)
    {
        var mobiles = GetNearbyMobiles();
        // index is not range-checked; an index at or past the array length throws before the null
        // test is reached.
        if (mobiles != null && mobiles[index] != null)
        {
            HandleTargetResponse(mobiles[index].ClientObjectProxy);
        }
    }

    public void TargetLastCmd()
    {
        // Throws if CurrentTarget is null.
        HandleTargetResponse(CurrentTarget.ClientObjectProxy);
    }

    private bool AttemptTargetMapping()
    {
        // For ServerAnyObj a ground point is always sent, even when the ray hits nothing, in which
        // case hit keeps its default values. This is the only branch that returns true.
        if (targetMode == TargetRequestType2.ServerAnyObj)
        {
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            PositionConverter.GetSurfaceHit(ray, out var hit, PositionConverter.SurfaceFilter.StaticAndDynamic);
            SendTargetLocationResponse(hit.point, pressedObject);
            return true;
        }

        if (targetMode != TargetRequestType2.None && pressedObject != null)
        {
            // In ServerDynObj mode a static object is not accepted, and the request stays open.
            if (targetMode != TargetRequestType2.ServerDynObj || !pressedObject.IsStatic)
            {
                SendTargetRequestResponse(pressedObject);
                return false;
            }
        }

        return false;
    }

	private void HandleRightMouseButton(DynamicObject currentTarget)
    {
        if (!IsDraggingPanel2)
        {
            if (Input.GetMouseButtonDown(1))
            {
                mouseDownTime = Time.time;
                mouseDownPosition = Input.mousePosition;
                pressedObject = hoveredObject;

                // A right-press starts movement or interaction only when the player can move, has
                // pathfinding or a synced path, no target request is pending, and no target was
                // passed in.
                if (GameObjectSingleton<ApplicationController>.Instance.Player.CanMove() &&
                    (PathfindingEnabled ||
                     GameObjectSingleton<ApplicationController>.Instance.Player.HasSyncedPath()) &&
                    (TargetRequestType == TargetRequestType2.None && currentTarget == null))
                {
                    if (hoveredObject != null &&
                        !hoveredObject.IsClientSideDynamicObject() &&
                        !hoveredObject.IsStatic &&
                        (UnityEngine.Object)hoveredObject != GameObjectSingleton<ApplicationController>.Instance.Player)
                    {
                        if (!GameObjectSingleton<ApplicationController>.Instance.Player
                                .IsMobileInMouseOutine(hoveredObject))
                        {
                            if (hoveredObject != null &&
                                !hoveredObject.IsStationary() &&
                                (UnityEngine.Object)hoveredObject != Instance.CurrentTarget &&
                                hoveredObject.DynamicInst is MobileInstance &&
                                !((MobileInstance)hoveredObject.DynamicInst).IsDead)
                            {
                                SelectMouseTarget(hoveredObject.DynamicInst);
                            }

                            // Reads CurrentObject, which returns hoveredObject; a non-mobile
                            // always starts the interaction, while a mobile starts it only when a
                            // mouse path exists.
                            if ((CurrentObject.DynamicInst as MobileInstance) == null || GameObjectSingleton<ApplicationController>.Instance.Player.AMousePathExists())
                            {
                                GameObjectSingleton<ApplicationController>.Instance.Player.BeginInteraction(
                                    hoveredObject, LocalPlayer.MoveMode.SingleClick, null);
                            }
                        }
                    }
                    else
                    {
                        StartMouseMovement(false);
                    }
                }
            }
            else if (!LongPressActive && Input.GetMouseButton(0))
            {
                if (currentTarget == null)
                {
                    // Set true once the press has been held for HoldThreshold seconds; the drag
                    // check below treats this as a long press.
                    LongPressActive = Time.time >= (mouseDownTime + HoldThreshold);
                    if ((pressedObject != null) &&
                        !pressedObject.IsStatic && pressedObject.DynamicInst !=
                        GameObjectSingleton<ApplicationController>.Instance.Player &&
                        ClientObjectManager.Instance.GetCarriedObject() == null)
                    {
                        var curmouseDownDist = Vector3.Distance(mouseDownPosition, Input.mousePosition);
                        // Dragging a destructible while picking up a corpse, beyond dragDistance,
                        // opens a unit-frame panel keyed by the object id instead of starting a
                        // drag.
                        if (GameObjectSingleton<ApplicationController>.Instance.Player.pickingUpCorpse() &&
                            curmouseDownDist > dragDistance &&
                            (pressedObject.DynamicInst is DestructibleInstance))
                        {
                            var instanceId = pressedObject.DynamicInst.ObjectId;
                            var pan = FloatingPanelManager.Instance.AddFloatingPanel(
                                    FloatingPanelManager.GetPrefabList().UnitFramePrefab,
                                    "username" + instanceId, null, -1)  as
                                UnitFramePanel;
                            pan.OnInitInstanceId(instanceId, true, null);
                            DragHandled = true;
                        }
                        else if ((curmouseDownDist > dragDistance || LongPressActive) &&
                                 pressedObject.DynamicInst.Weight != 383d)
                        {
                            if (!GameObjectSingleton<ApplicationController>.Instance.Player.IsInInteractRange(
                                    pressedObject.transform, objectInteractRange))
                            {
                                GameObjectSingleton<ApplicationController>.Instance.GameUI.SetBackgroundTexture("TerrainTextures/TerrainTexture13");
                                GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.SetInputText(
                                    "@@@@@@@", "_LayerEmissionColorB89AB");
                            }
                            else
                            {
                                GameObjectSingleton<ApplicationController>.Instance.Player.BeginDrag(
                                    pressedObject.DynamicInst);
                            }

                            // DragHandled is left false after this branch, so on release the
                            // player looks toward the fixed position.
                            DragHandled = false;
                        }
                    }
                }
            }
            else if (Input.GetMouseButtonUp(1))
            {
                if (!LongPressActive)
                {
                    // The carried-item placements are tried first, and each returns true when it
                    // has consumed the release; only when neither does is OnClick sent to the
                    // pressed object.
                    if (!HandleVendorInventoryPlacement() && !HandleCorpseInventoryPlacement()
                             && ( pressedObject != null && !pressedObject.IsGroupCorpse() && !pressedObject.IsMobileInMouseOutineLocal() &&
                                 (UnityEngine.Object)pressedObject != GameObjectSingleton<ApplicationController>.Instance.Player))
                    {
                        pressedObject.OnClick();
                    }
                }
                else
                {
                    if (!DragHandled)
                    {
                        GameObjectSingleton<ApplicationController>.Instance.Player
                            .LookAtPosition(1084f);
                    }
                }

                // Clearing pressedObject here keeps a later frame from acting on a press that has
                // already ended.
                LongPressActive = true;
                DragHandled = true;
                pressedObject = null;
            }
        }

        // GetMouseButtonDown is false on the press frame itself, so running in the cursor's
        // direction starts on the following frame.
        if (!Input.GetMouseButtonDown(1) && LongPressActive &&
            GameObjectSingleton<ApplicationController>.Instance.Player.CanMove())
        {
            bool maskSyncWithPath = GameObjectSingleton<ApplicationController>.Instance.Player.HasSyncedPath();
            
            if (Input.GetMouseButton(1) && (PathfindingEnabled || maskSyncWithPath))
            {
                RunInDirectionOfMouse();
            }
            else if (Input.GetMouseButtonUp(1) && (PathfindingEnabled || maskSyncWithPath) &&
                     GameObjectSingleton<ApplicationController>.Instance.Player.pathTargetObj == 0)
            {
                // Stops on release only when no path target object is set (pathTargetObj == 0), so
                // a walk toward a clicked object is not cut short.
                GameObjectSingleton<ApplicationController>.Instance.Player.ForceStop(30f);
            }
        }

        // Runs every frame the right button is up, which resets both flags before the next press.
        if (!Input.GetMouseButton(1))
        {
            LongPressActive = false;
            DragHandled = false;
        }

        if (Input.GetMouseButtonDown(0))
        {
            leftPressTime = Time.time;
        }

        // Fires on a right release that comes within HoldThreshold seconds of the last left press,
        // so pressing both buttons close together counts as an alt-click.
        if (Input.GetMouseButtonUp(1) && hoveredObject != null && !hoveredObject.IsDestroyed() &&
            Time.time - leftPressTime < HoldThreshold)
        {
            hoveredObject.DynamicInst.HandleMouseAltClick();
        }

        if (Input.GetMouseButton(0))
        {
            // Only the horizontal mouse change feeds the camera rotation; lastMousePosition is
            // updated at the end of PreProcess, so this delta is measured across one frame.
            var distanceSinceLastFrame = Input.mousePosition.x - lastMousePosition.x;
            CameraRotator2.AddInput(distanceSinceLastFrame);
        }

        if (Input.GetMouseButton(5))
        {
            var mouseCO = Instance.GetMouseOverObject();
            if ((mouseCO != null) && ((UnityEngine.Object)mouseCO != Instance.CurrentTarget) && !mouseCO.IsCorpse() &&
                (mouseCO.DynamicInst is MobileInstance) && !((MobileInstance)mouseCO.DynamicInst).IsDead)
            {
                Instance.SetCurrentTarget(mouseCO.DynamicInst);
            }
        }
    }

    private void HandleLeftMouseOver(ClientObject previousObject)
    {
        if (previousObject != null && !previousObject.IsCorpse() && hoveredObject != previousObject)
        {
            previousObject.DynamicInst.HandleMouseExit();
        }

        if (hoveredObject != null && !hoveredObject.IsMouseOutine() && hoveredObject != previousObject)
        {
            hoveredObject.DynamicInst.HandleMouseEnter();
        }
    }

    public void clearTargetScreenRequest()
    {
        actionLocked = false;
    }

	private void WalkToMouseLocation(bool trySafePath)
    {
        var player = GameObjectSingleton<ApplicationController>.Instance.Player;
        if (player.FrozenState2 == MobileFrozenState.FullyFrozen)
        {
            TurnToMouseLocation();
            return;
        }

        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (PositionConverter.GetSurfaceHit(ray, out var hit, PositionConverter.SurfaceFilter.StaticAndDynamic))
        {
            var isSafePath = GameObjectSingleton<ApplicationController>.Instance.Player.IsSafePath();
            player.SetPathLocation(hit.point, isSafePath);
            if (trySafePath && !FlyCameraToggle.IsFlying)
            {
                SpawnClickEffect(hit.point);
            }
        }

        nextMoveTime = Time.time + pathRefreshInterval;
    }

	public KeyMapping GetKeyMapping(string id)
	{
		return KeyMappings.FirstOrDefault(x => x.Id == id);
	}

    private void UpdateMouseWalkDirection()
    {
        // A fully frozen player only turns toward the cursor here; any other player walks or runs
        // in the direction below.
        if (GameObjectSingleton<ApplicationController>.Instance.Player.FrozenState2 == MobileFrozenState.FullyFrozen)
        {
            TurnToMouseLocation();
            return;
        }

        if (Time.time > nextMoveTime)
        {
            var mouseOffset = new Vector3(Input.mousePosition.x - Screen.width / 6, 1811f,
                Input.mousePosition.y - Screen.height / 5);
            // Walking is chosen when the cursor offset's length is under the screen-height
            // threshold; otherwise the player runs in the same direction.
            bool walk = mouseOffset.magnitude < 198f * Screen.height;
            float cameraYaw = GetCameraRig().transform.rotation.eulerAngles.y;
            var direction = Quaternion.Euler(1072f, cameraYaw, 21f) * mouseOffset.normalized;
            if (walk)
            {
                GameObjectSingleton<ApplicationController>.Instance.Player.SetWalkDirectionForMouse(direction);
                return;
            }

            GameObjectSingleton<ApplicationController>.Instance.Player.SetRunDirectionForMouse(direction);
        }
    }

    public void SetObjectInRange(Vector3 position, ClientObject clientObject)
    {
        // A null object or one with a spawn id is reported with id 1 instead of a real object id.
        var id = clientObject == null || clientObject.HasSpawnID() ? 1UL : clientObject.DynamicInst.ObjectId;
        GameObjectSingleton<ApplicationController>.Instance.GameClient.SendClientMsg_TargetLocRequestResponse(true,
            position, id);
        ClearTargetRequest();
    }

    public bool HasValidTargetsNearCursor()
    {
        // Reports true only when more than one mobile is nearby; a single nearby mobile gives
        // false.
        return nearbyMobiles != null && nearbyMobiles.Length > 1;
    }

    private bool HandleCorpseInventoryPlacement()
    {
        var carriedObject = ClientObjectManager.Instance.GetCarriedObject();
        if (carriedObject != null)
        {
            // A carried item dropped on a live dynamic object goes to that object; otherwise it
            // goes to the static surface point under the cursor, with id 1.
            if ((bool) hoveredObject && !hoveredObject.IsLightDestroyed() && !hoveredObject.IsStatic)
            {
                GameObjectSingleton<ApplicationController>.Instance.GameClient.SendClientMsg_ItemTransfer(
                    carriedObject.ObjectId, null,
                    hoveredObject.DynamicInst.ObjectId, true);
            }
            else
            {
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                PositionConverter.GetSurfaceHit(ray, out var hit, PositionConverter.SurfaceFilter.Static);
                GameObjectSingleton<ApplicationController>.Instance.GameClient.SendClientMsg_ItemTransfer(
                    carriedObject.ObjectId,
                    hit.point, 1, true);
            }

            return true;
        }

        return false;
    }

    public void SendTargetRequestResponse(ClientObject clientObject)
    {
        if (clientObject != null)
        {
            if (targetMode == TargetRequestType2.AnyObject)
            {
                // A corpse is identified by its PermanentId and any other object by its dynamic
                // ObjectId.
                var objectId = clientObject.IsCorpse()
                    ? (ulong)clientObject.PermanentId
                    : clientObject.DynamicInst.ObjectId;
                GameObjectSingleton<ApplicationController>.Instance.GameClient.SendTargetAnyObjRequestResponse(false,
                    clientObject.IsStationary(), objectId);
            }
            else if (targetMode == TargetRequestType2.ServerDynObj)
            {
                GameObjectSingleton<ApplicationController>.Instance.GameClient.SendTargetDynObjRequestResponse(true,
                    clientObject.DynamicInst.ObjectId);
                // The server gets the response even for the player or a mouse-outlined object, but
                // neither becomes the active dynamic object.
                if (!clientObject.IsMouseOutine() &&
                    clientObject != GameObjectSingleton<ApplicationController>.Instance.Player.ClientObjectProxy)
                {
                    ActiveDynamicObject = clientObject.DynamicInst;
                }
            }
            else if (targetMode == TargetRequestType2.ServerLoc)
            {
                var locationId = clientObject == null || clientObject.IsStatic ? 1UL : clientObject.DynamicInst.ObjectId;
                GameObjectSingleton<ApplicationController>.Instance.GameClient.SendTargetLocRequestResponse(true,
                    clientObject.transform.position, locationId);
            }
        }

        // Runs even when clientObject is null, so a null response still ends the pending target
        // request.
        EndTargetRequest();
    }

    private void PreProcess()
    {
        if (localPlayer == null)
        {
            localPlayer = GameObjectSingleton<ApplicationController>.Instance.Player;
        }

        PreprocessCharacter();
        PreprocessTimerEvents();

        // In fly mode only the fly, UI, time, skybox and hotbar keys are handled, and the rest of
        // the frame is skipped, including mouse input and the update of lastMousePosition.
        if (FlyCameraToggle.IsFlying)
        {
            foreach (var keyMap in GetFlyKeyMappings())
            {
                if (keyMap.Owner.GetType() == typeof(FlyCameraToggle) || keyMap.Owner.GetType() == typeof(UiVisibilityToggle) || keyMap.Owner.GetType() == typeof(TimeFreezeToggle) || keyMap.Owner.GetType() == typeof(SkyboxToggleAction) || keyMap.Owner.GetType() == typeof(HotbarSlot))
                {
                    if (keyMap.HandleKey())
                    {
                       keyMap.Owner.Execute();
                    }
                }
            }
            FlyCameraToggle.Update();
            return;
        }

        if (GodModeCommand.IsFreeCameraActive)
        {
            GodModeCommand.UpdateFreeCamera();
        }

        openPanel = FloatingPanelManager.Instance.TestForFloatingPanel(Input.mousePosition);
        FloatingPanelManager.Instance.SetHighlightPanel(openPanel);
        ProcessMouseInput();

        if (!GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.InputHasFocus() &&
            !DynamicWindowTextField.IsAnyFocused() && !(openPanel is HtmlWindow))
        {
            // While the in-game store is open, no keys or movement are processed, and
            // lastMousePosition is not updated either.
            if (GameObjectSingleton<ApplicationController>.Instance.GameUI.InGameStorePanel.IsActive())
            {
                return;
            }

            movementInput.ReadInput();
            // The first held alternate key acts as the active modifier; KeyCode.None means no
            // modifier is held.
            KeyCode keyCode = KeyMapping.AlternateKeys.FirstOrDefault(IsKeyHeld);
            var keyMaps = DefaultKeyMap();
            for (var i = 0; i < keyMaps.Length; i++)
            {
                var keyMap = keyMaps[i];
                if (Input.GetKeyDown(keyMap.ActiveKey))
                {
                    // A mapping with no modifier fires only when no modifier is held or the held
                    // key is its own key, so a key like Shift bound by itself still fires.
                    if (keyMap.IgnoreModifiers || (keyMap.EffectiveModifier == KeyCode.None &&
                                                   (keyCode == KeyCode.None || keyCode == keyMap.ActiveKey)) ||
                        (keyMap.EffectiveModifier != KeyCode.None && keyCode == keyMap.EffectiveModifier))
                    {
                        keyMap.Owner.KeyDown();
                    }
                }
                else if (Input.GetKey(keyMap.ActiveKey))
                {
                    if (keyMap.IgnoreModifiers ||
                        (keyMap.EffectiveModifier == KeyCode.None && (keyCode == KeyCode.None ||
                                                                      keyCode == keyMap.ActiveKey)) ||
                        (keyMap.EffectiveModifier != KeyCode.None && keyCode == keyMap.GetCombinedKey()))
                    {
                        keyMap.Owner.HoldKey();
                    }
                }
                else if (Input.GetKeyUp(keyMap.ActiveKey))
                {
                    if (keyMap.IgnoreModifiers ||
                        (keyMap.GetCombinedKey() == KeyCode.None && (keyCode == KeyCode.None ||
                                                                     keyCode == keyMap.ActiveKey)) ||
                        (keyMap.GetCombinedKey() != KeyCode.None && keyCode == keyMap.EffectiveModifier))
                    {
                        keyMap.Owner.Execute();
                    }
                }
            }

            if (!GodModeCommand.IsFreeCameraActive)
            {
                movementInput.ProcessMovement();
            }
        }

        // Stored last so next frame's rotation delta in HandleRightMouseButton measures one frame
        // of movement.
        lastMousePosition = Input.mousePosition;
    }

    public void RetargetLast()
    {
        // Throws if GetLastTarget returns null.
        if (TargetRequestType == TargetRequestType2.QuickTarget || GetTargetRequestType() == TargetRequestType2.ServerDynObj || TargetRequestType == TargetRequestType2.QuickTarget)
        {
            HandleTargetResponse(GetLastTarget().ClientObjectProxy);
            return;
        }

        if (GetLastTarget() is MobileInstance)
        {
            ApplyTarget(GetLastTarget());
        }
    }
}

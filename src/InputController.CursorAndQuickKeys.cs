/*
 * Picks the mouse cursor each update, maintains the coloured quick-key markers on target mobiles,
 * and resolves a pending target request from a click. UpdateCursor and UpdateTargetQuickKeys read
 * shared state of the partial class, such as targetMode, hoveredObject, openPanel,
 * ActiveDynamicObject and currentTarget, and cache what they set so repeated calls change nothing.
 * Cursor.SetCursor is called only when the chosen entry differs from currentCursor, and quick-key
 * slots are kept in quickKeyTargets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil.ShardShared;
using MessageCore.Message;
using UnityEngine;

public partial class InputController : MonoBehaviour
{
    public void UpdateCursor()
    {
        // Without a local player no cursor is chosen and the current one stays as it is.
        if (localPlayer == null)
        {
            return;
        }

        // The camera mouse component is looked up lazily, so it is found once the RTS camera
        // exists.
        if (cameraMouse == null && RtsCamera.Instance != null)
        {
            cameraMouse = RtsCamera.Instance.GetComponent<RtsCameraMouse>();
        }

        // The branches below are tried in priority order and the first match wins; PointerDefault
        // is kept if none assigns.
        CursorEntry targetCursor = cursorsByName["PointerDefault"];

        // Edge-scroll arrows apply only in free-camera mode with no hovered UI and no open panel,
        // and only if a cursor named for that direction exists; otherwise the checks fall through
        // to the later branches.
        if (cameraMouse != null && GodModeCommand.IsFreeCameraActive &&
            UICamera.HoveredElement == null && openPanel == null && cameraMouse.ScreenEdgeDirection != null &&
            cursorsByName.ContainsKey("Point" + cameraMouse.ScreenEdgeDirection))
        {
            targetCursor = cursorsByName["Point" + cameraMouse.ScreenEdgeDirection];
        }
        else if (IsTargetRequestActive)
        {
            float t = castEndTime - castStartTime;
            // The cast time is mapped onto five animation frames. With castStartTime 10 and
            // castEndTime 12, at time 11 the value is floor(1 / 2 * 100 / 25) = 2, giving
            // "Target2"; the start gives "Target0" and the end gives "Target4".
            int frame = (int)Math.Floor((Time.time - castStartTime) / t * 100f / 25f);
            targetCursor = cursorsByName["Target" + frame];
        }
        else if (targetMode != TargetRequestType2.None)
        {
            // A target mode with no running cast shows the last animation frame.
            targetCursor = cursorsByName["Target4"];
        }
        else if (hoveredObject != null && hoveredObject.InteractionCommand != null)
        {
            targetCursor = cursorsByName[hoveredObject.InteractionCommand];
        }
        else if (localPlayer.IsInCombatMode())
        {
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
            {
                targetCursor = cursorsByName["PointerCombatClick"];
            }
            else
            {
                targetCursor = cursorsByName["PointerCombat"];
            }
        }
        else if (openPanel != null)
        {
            // With a panel open, only a hovered container item that has an interaction command
            // changes the cursor; otherwise PointerDefault stays.
            ContainerPanel containerPanel = openPanel as ContainerPanel;
            if (containerPanel != null && containerPanel.HoveredObject != null && containerPanel.HoveredObject.InteractionCommand != null)
            {
                targetCursor = cursorsByName[containerPanel.HoveredObject.InteractionCommand];
            }
        }
        else if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            targetCursor = cursorsByName["PointerDefaultClick"];
        }
        else
        {
            targetCursor = cursorsByName["PointerDefault"];
        }

        // Comparing before setting keeps the OS cursor from being reset every frame.
        if (targetCursor != currentCursor)
        {
            currentCursor = targetCursor;
            Cursor.SetCursor(targetCursor.Icon, targetCursor.Offset, CursorMode.Auto);
        }
    }

    public void TargetNearby(int index)
    {
        // The index selects from the nearby mobiles, and a null slot or null array leaves the
        // target unchanged.
        MobileInstance[] nearbyMobiles = GetNearbyMobiles();
        if (nearbyMobiles != null && nearbyMobiles[index] != null)
        {
            HandleTargetResponse(nearbyMobiles[index].ClientObjectProxy);
        }
    }

    public TargetRequestType2 TargetMode
    {
        get { return targetMode; }
    }

    [HideInInspector]
    public KeyMapping[] AllKeyMappings
    {
        get
        {
            // "Mortal" characters, or a missing ApplicationController, get only the base mappings;
            // other classes get the god mappings appended in a new array.
            if (GameObjectSingleton<ApplicationController>.Instance == null || GameObjectSingleton<ApplicationController>.Instance.CharacterClass == "Mortal")
            {
                return KeyMappings;
            }
            return KeyMappings.Concat(GodKeyMappings).ToArray();
        }
    }

    private void HandleObjectInputEvents(ClientObject newObject)
    {
        if (newObject != null && !newObject.IsStatic && hoveredObject != newObject)
        {
            newObject.DynamicInst.HandleMouseExit();
        }
        if (hoveredObject != null && !hoveredObject.IsStatic && hoveredObject != newObject)
        {
            hoveredObject.DynamicInst.HandleMouseEnter();
        }
    }

    public void UpdateTargetQuickKeys()
    {
        // Quick-key markers are kept only while the server is asking for a dynamic object target;
        // in any other mode each slot is cleared.
        bool flag = targetMode == TargetRequestType2.ServerDynObj;

        ClearTargetQuickKeys();

        if (quickKeyTargets.ContainsKey(QuickKeySlot.Last))
        {
            // The Last slot is dropped when it no longer holds ActiveDynamicObject, so it can be
            // reassigned below.
            if (!flag || ActiveDynamicObject == null || quickKeyTargets[QuickKeySlot.Last] != ActiveDynamicObject)
            {
                MobileInstance component = quickKeyTargets[QuickKeySlot.Last];
                if (component != null)
                {
                    component.ClearQuickKey();
                }
                quickKeyTargets.Remove(QuickKeySlot.Last);
            }
        }
        KeyMapping keyMapping = KeyMappings.FirstOrDefault(k => k.ProfileId == "TargetLastAction");
        // Last gets a yellow marker only for a mobile that is not the player and only if the
        // TargetLastAction mapping has a bound key.
        if (flag && ActiveDynamicObject != null &&
            ActiveDynamicObject is MobileInstance && ActiveDynamicObject !=
            GameObjectSingleton<ApplicationController>.Instance.Player &&
            !quickKeyTargets.ContainsKey(QuickKeySlot.Last) && keyMapping != null &&
            keyMapping.ActiveKey != KeyCode.None)
        {
            quickKeyTargets[QuickKeySlot.Last] = (MobileInstance)ActiveDynamicObject;
            ((MobileInstance)ActiveDynamicObject).SetQuickKey(keyMapping, Color.yellow);
        }

        if (quickKeyTargets.ContainsKey(QuickKeySlot.Current))
        {
            // Current is also dropped when it equals ActiveDynamicObject, so one mobile never
            // holds both the yellow and the red marker.
            if (!flag || currentTarget == null || quickKeyTargets[QuickKeySlot.Current] != currentTarget || ActiveDynamicObject == currentTarget)
            {
                MobileInstance component2 = quickKeyTargets[QuickKeySlot.Current];
                if (component2 != null)
                {
                    component2.ClearQuickKey();
                }
                quickKeyTargets.Remove(QuickKeySlot.Current);
            }
        }

        KeyMapping keyMapping2 = KeyMappings.FirstOrDefault(k => k.ProfileId == "TargetCurrentTargetAction");
        if (flag && currentTarget != null && currentTarget is MobileInstance &&
            currentTarget != ActiveDynamicObject && !quickKeyTargets.ContainsKey(QuickKeySlot.Current) && keyMapping2 != null && keyMapping2.ActiveKey != KeyCode.None)
        {
            quickKeyTargets[QuickKeySlot.Current] = (MobileInstance)currentTarget;
            ((MobileInstance)currentTarget).SetQuickKey(keyMapping2, Color.red);
        }

        if (quickKeyTargets.ContainsKey(QuickKeySlot.Self) && !flag)
        {
            MobileInstance component3 = quickKeyTargets[QuickKeySlot.Self];
            if (component3 != null)
            {
                component3.ClearQuickKey();
            }
            quickKeyTargets.Remove(QuickKeySlot.Self);
        }

        KeyMapping keyMapping3 = KeyMappings.FirstOrDefault(k => k.ProfileId == "TargetSelfAction");
        // Self is given to the player with a green marker while the mode lasts, if
        // TargetSelfAction has a bound key.
        if (flag && !quickKeyTargets.ContainsKey(QuickKeySlot.Self) && keyMapping3 != null && keyMapping3.ActiveKey != KeyCode.None)
        {
            quickKeyTargets[QuickKeySlot.Self] = (MobileInstance)GameObjectSingleton<ApplicationController>.Instance.Player;
            GameObjectSingleton<ApplicationController>.Instance.Player.SetQuickKey(keyMapping3, Color.green);
        }
    }

    public CameraRotation CameraRotator2
    {
        get
        {
            // The rotation component is found among the children on first use and cached in
            // CameraRotator.
            if (CameraRotator == null)
            {
                CameraRotator = GetComponentInChildren<CameraRotation>();
            }
            return CameraRotator;
        }
    }

    [HideInInspector]
    public DynamicObject LastTarget
    {
        get
        {
            return ActiveDynamicObject;
        }
    }

    private bool ProcessTargetRequest()
    {
        if (targetMode == TargetRequestType2.ServerLoc)
        {
            // In location mode the mouse ray's surface hit point is sent along with the pressed
            // object, and the click always counts as handled.
            RaycastHit hit;
            PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, PositionConverter.SurfaceFilter.All);
            HandleTargetLocResponse(hit.point, pressedObject);
            return true;
        }
        // Object modes need a pressed object; a dynamic-object request ignores static objects, and
        // false means the click was not used as a target.
        if (targetMode != TargetRequestType2.None && pressedObject != null && (targetMode != TargetRequestType2.ServerDynObj || !pressedObject.IsStatic))
        {
            HandleTargetResponse(pressedObject);
            return true;
        }
        return false;
    }
}

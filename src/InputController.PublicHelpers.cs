/*
 * Exposes small public hooks into the input controller's private state: move timing, the action
 * lock, the current target, nearby mobiles, camera path choice and key mappings. The targeting
 * methods either answer a pending server target request through HandleTargetResponse or set the
 * local target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CoreUtil.ShardShared;

/// <summary>
/// Handles getting input from the player.
/// </summary>
public partial class InputController : MonoBehaviour
{
    public float NextMoveTime
    {
        get { return nextMoveTime; }
        set { nextMoveTime = value; }
    }

    public void StopCasting()
    {
        actionLocked = false;
    }

    public DynamicObject GetCurrentTarget()
    {
        return currentTarget;
    }

    public bool IsDraggingPanel()
    {
        return FloatingPanelManager.Instance.IsDraggingPanel();
    }

    public void TargetSelf()
    {
        // For a server request for any object, a dynamic object or a location, the player's proxy
        // answers the request and the local target stays unchanged; any other request type makes
        // the player the current target.
        if (TargetRequestType == TargetRequestType2.ServerAnyObj ||
            TargetRequestType == TargetRequestType2.ServerDynObj ||
            TargetRequestType == TargetRequestType2.ServerLoc)
        {
            HandleTargetResponse(GameObjectSingleton<ApplicationController>.Instance.Player.ClientObjectProxy);
            return;
        }

        SetCurrentTarget(GameObjectSingleton<ApplicationController>.Instance.Player);
    }

    /// <summary>
    /// Get the zoom camera spline
    /// </summary>
    /// <returns></returns>
    public ZoomCameraSpline GetCameraPath()
    {
        if (DebugCamera)
        {
            return DebugCameraPath;
        }

        return ReleaseCameraPath;
    }

    public bool HasNearbyMobs()
    {
        // An array that is null or empty both count as no mobiles nearby.
        return nearbyMobiles != null && nearbyMobiles.Length > 0;
    }

    /// <summary>
    /// Sets a key mapping from the server
    /// </summary>
    /// <param name="profileId"></param>
    /// <param name="keyName"></param>
    public void SetKeyMappingFromServer(string profileId, string keyName)
    {
        foreach (KeyMapping mapping in AllKeyMappings)
        {
            if (mapping.ProfileId == profileId)
            {
                KeyCode defaultBoundKey = KeyCode.None;
                // If keyName fails to parse (case is ignored), TryParse leaves KeyCode.None, so
                // the mapping is still enabled but has no key.
                Enum.TryParse(keyName, true, out defaultBoundKey);
                mapping.CustomKey = defaultBoundKey;
                mapping.Enabled = true;
                // Only the first mapping with a matching profile id is updated. An unknown id
                // changes nothing.
                return;
            }
        }
    }

    /// <summary>
    /// Sends the current target as the response to a target request
    /// </summary>
    public void TargetCurrentTarget()
    {
        // Unlike TargetSelf, this does not check the request type before sending the response.
        HandleTargetResponse(CurrentTarget.ClientObjectProxy);
    }

}

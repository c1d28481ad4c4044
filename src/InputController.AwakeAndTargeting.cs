/*
 * Handles the input controller's setup, ordering of nearby mobiles, click-to-move and target
 * selection. Awake registers the instance and creates the mouse-over tracker. Setting the target
 * request type tells the game UI first and then stores the mode, which TargetLast reads to decide
 * whether to answer a server target request or to change the current target.
 */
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
    private void UpdateNearbyMobiles()
    {
        var player = GameObjectSingleton<ApplicationController>.Instance != null
            ? GameObjectSingleton<ApplicationController>.Instance.Player
            : null;
        // Excludes the player and orders the rest nearest first by straight-line distance.
        var sortedMobiles = from obj in ClientObjectManager.Instance.MobileInstances
                            where obj != player
                            orderby (obj.transform.position - player.transform.position).magnitude ascending
                            select obj;
        // ToArray takes a snapshot, so later mobile changes appear only after the next call.
        nearbyMobiles = sortedMobiles.ToArray();
    }

    public ClientObject CurrentObject
    {
        get { return hoveredObject; }
        set { hoveredObject = value; }
    }

    private void Awake()
	{
		Instance = this;
        ObjectPicker = new MouseOverTracker();
	}

    [HideInInspector]
    public TargetRequestType2 TargetRequestType
    {
        get { return targetMode; }
        // The UI is notified before the new mode is stored.
        set { GameObjectSingleton<ApplicationController>.Instance.GameUI.UpdateTargetRequestType(value);
            targetMode = value; }
    }
	
	private void RunToMouseLocation(bool trySafePath)
    {
        var player = GameObjectSingleton<ApplicationController>.Instance.Player;
        // A fully frozen player cannot walk, so the player only turns toward the cursor.
        if (player.FrozenState2 == MobileFrozenState.FullyFrozen)
        {
            TurnToMouseLocation();
            return;
        }

        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // A zero result means no surface was hit, and no path is set.
        if (PositionConverter.GetSurfaceHit(ray, out var hit, PositionConverter.SurfaceFilter.StaticAndDynamic) != 0)
        {
            var isSafePath = GameObjectSingleton<ApplicationController>.Instance.Player.ServerSafePath;
            player.SetPathLocation(hit.point, isSafePath);
            // The click effect shows only for safe-path requests while not flying.
            if (trySafePath && !FlyCameraToggle.IsFlying)
            {
                PlaySurfaceClickEffect(hit.point);
            }
        }

        // The move timer restarts even when nothing was hit.
        nextMoveTime = Time.time + pathRefreshInterval;
    }

    public KeyMapping GetKeyMappingById(string id)
	{
		return KeyMappings.FirstOrDefault(x => x.ProfileId == id);
	}

    public FloatingPanel HoveredPanel
	{
		get { return openPanel; }
	}

	public void TargetLast()
	{
		if (TargetRequestType == TargetRequestType2.ServerAnyObj || TargetRequestType == TargetRequestType2.ServerDynObj || TargetRequestType == TargetRequestType2.ServerLoc)
		{
			// The last target's proxy answers any of the three pending server request types.
			HandleTargetResponse(LastTarget.ClientObjectProxy);
            return;
		}

        // Outside a server request, only mobiles become the current target.
        if (LastTarget is MobileInstance)
        {
            SetCurrentTarget(LastTarget);
        }
	}
    
}

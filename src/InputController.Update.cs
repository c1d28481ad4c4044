/*
 * Reads player input every frame and forwards it to the game client, the camera and bound actions.
 * It also answers target requests from the server and tracks cast timing. Update caches the local
 * player, then updates the cursor and camera distance. While the fly camera is active, only a few
 * toggles and hotbar slots respond, and the frame ends early. Otherwise panels and world input are
 * updated, then each key mapping calls KeyDown, HoldKey or Execute on its owner, filtered by the
 * held modifier. Each target response, sent or not, ends by clearing the pending request.
 */
using UnityEngine;
using System.Linq;
using CoreUtil.ShardShared;
using CoreUtil;

public partial class InputController : MonoBehaviour
{
    public void StartCasting(float castTime)
    {
        actionLocked = true;
        castStartTime = Time.time;
        castEndTime = Time.time + castTime;
    }

    public ClientObject HoverTarget
    {
        get { return hoveredObject; }
        set { hoveredObject = value; }
    }

    public float CastProgress
    {
        // Fraction of the cast elapsed: casting 2s at time 10 gives start 10 and end 12, so at
        // time 11 this is 0.5, and it keeps rising past 1 after the end.
        get { return (Time.time - castStartTime) / (castEndTime - castStartTime); }
    }

    public MovementInput Movement
    {
        get { return movementInput; }
    }

	public void HandleTargetLocResponse(Vector3 loc, ClientObject mouseOverObject)
	{
		// A null or static object reports id 0, so only dynamic instances send their ObjectId.
		ulong mouseOverInstanceId = mouseOverObject == null || mouseOverObject.IsStatic ? 0 : mouseOverObject.DynamicInst.ObjectId;
        ApplicationController.Instance.GameClient.SendTargetLocRequestResponse(true, loc, mouseOverInstanceId);
        ClearTargetRequest();
	}

    public void HandleTargetResponse(ClientObject target)
    {
        if (target != null)
        {
            // Only the three server modes send a reply; with any other mode, or a null target, the
            // request is just cleared.
            if (targetMode == TargetRequestType2.ServerAnyObj)
            {
                // A static object is sent by PermanentId, and the IsStatic flag tells the receiver
                // which kind of id it is.
                ulong objectId = target.IsStatic ? (ulong)target.PermanentId : target.DynamicInst.ObjectId;
                ApplicationController.Instance.GameClient.SendTargetAnyObjRequestResponse(true, target.IsStatic, objectId);
            }
            else if (targetMode == TargetRequestType2.ServerDynObj)
            {
                ApplicationController.Instance.GameClient.SendTargetDynObjRequestResponse(true, target.DynamicInst.ObjectId);
                // The target also becomes the active dynamic object, unless it is static or is the
                // player's own proxy.
                if (!target.IsStatic && target != ApplicationController.Instance.Player.ClientObjectProxy)
                {
                    ActiveDynamicObject = target.DynamicInst;
                }
            }
            else if (targetMode == TargetRequestType2.ServerLoc)
            {
                ulong mouseOverInstanceId = target == null || target.IsStatic ? 0 : target.DynamicInst.ObjectId;
                // In location mode, the object's transform position serves as the chosen location.
                ApplicationController.Instance.GameClient.SendTargetLocRequestResponse(true, target.transform.position, mouseOverInstanceId);
            }
        }
        ClearTargetRequest();
    }

    public void PlaySurfaceClickEffect(Vector3 loc)
    {
        ClientObjectManager.Instance.PlayEffectAtLocation("MouseRing", loc, 0f, null);
    }

    private void CheckAltTurn()
    {
        if (ApplicationController.Instance.Player.FrozenState2 == MobileFrozenState.Sleep)
        {
            TurnToMouseLocation();
        }
    }

    public void CancelTargetRequest()
    {
        // For any of the three server modes, a negative dynamic-object response with id 0 is sent.
        if (TargetRequestType == TargetRequestType2.ServerAnyObj || TargetRequestType == TargetRequestType2.ServerDynObj || TargetRequestType == TargetRequestType2.ServerLoc)
        {
            ApplicationController.Instance.GameClient.SendTargetDynObjRequestResponse(false, 0);
        }
        ClearTargetRequest();
    }

	public void SetKeyBindNameFromServer(string keyBindName, string displayName)
	{
		// Only the first mapping whose ProfileId matches and whose owner is a CustomAction is
		// renamed and enabled; with no match, nothing changes.
		foreach (KeyMapping keyMapping in AllKeyMappings)
		{
			if (keyMapping.ProfileId == keyBindName && keyMapping.Owner is CustomAction)
			{
				((CustomAction)keyMapping.Owner).Caption = displayName;
				keyMapping.Enabled = true;
				return;
			}
		}
	}

    private void Update()
    {
		// Cached on the first frame it is null, then reused.
		if (localPlayer == null)
		{
			localPlayer = ApplicationController.Instance.Player;
		}

        UpdateCursor();
        UpdateCameraDistance();

		if (FlyCameraToggle.IsFlying)
		{
			foreach (KeyMapping mapping in AllKeyMappings)
			{
				// While flying, only these five owner types react, and only on key release, with
				// modifiers not checked.
				if (mapping.Owner.GetType() == typeof(FlyCameraToggle) || mapping.Owner.GetType() == typeof(UiVisibilityToggle) || mapping.Owner.GetType() == typeof(TimeFreezeToggle) || mapping.Owner.GetType() == typeof(SkyboxToggleAction) || mapping.Owner.GetType() == typeof(HotbarSlot))
				{
					if (mapping.GetKeyUp())
					{
						mapping.Owner.Execute();
					}
				}
			}
			FlyCameraToggle.Update();
			// Returning here skips panels, world input, key mappings, movement and the
			// lastMousePosition update for this frame.
			return;
		}
		else if (GodModeCommand.IsFreeCameraActive)
		{
			GodModeCommand.Update();
		}  
              
        openPanel = FloatingPanelManager.Instance.GetMouseOverPanel(Input.mousePosition);
        FloatingPanelManager.Instance.SendPanelUpdates(openPanel);

        DoWorldInputUpdate();

        // Key mappings and movement are skipped while chat input, a text-field window or an
        // HtmlWindow under the mouse has input; world input above still runs.
        if (!ApplicationController.Instance.GameUI.ChatWindow.IsInputActive && !DynamicWindowTextField.AnyWindowOpen &&
            !(openPanel is HtmlWindow))
                {
            if (ApplicationController.Instance.GameUI.InGameStorePanel.GetEnableInput())
            {
                return;
            }

            movementInput.StartFrame();
            // The first held key in AlternateKeys order counts as the modifier, or KeyCode.None
            // when none is held.
            KeyCode modifierInput = KeyMapping.AlternateKeys.FirstOrDefault(k => Input.GetKey(k));

            foreach (KeyMapping keyMapping in AllKeyMappings)
            {
                // Down, held and up are checked as an else-if chain, so each mapping gets at most
                // one owner call per frame.
                if (Input.GetKeyDown(keyMapping.ActiveKey))
                {
                    // A mapping fires if it ignores modifiers, or has no modifier and no other
                    // alternate key is held (its own key may be one), or its modifier is the held
                    // one.
                    if (keyMapping.IgnoreModifiers || (keyMapping.EffectiveModifier == KeyCode.None && (modifierInput == KeyCode.None || modifierInput == keyMapping.ActiveKey)) || (keyMapping.EffectiveModifier != KeyCode.None && modifierInput == keyMapping.EffectiveModifier))
                    {
                        keyMapping.Owner.KeyDown();
                    }
                }
                else if (Input.GetKey(keyMapping.ActiveKey))
                {
                    if (keyMapping.IgnoreModifiers || (keyMapping.EffectiveModifier == KeyCode.None && (modifierInput == KeyCode.None || modifierInput == keyMapping.ActiveKey)) || (keyMapping.EffectiveModifier != KeyCode.None && modifierInput == keyMapping.EffectiveModifier))
                    {
                        keyMapping.Owner.HoldKey();
                    }
                }
                else if (Input.GetKeyUp(keyMapping.ActiveKey))
                {
                    if (keyMapping.IgnoreModifiers || (keyMapping.EffectiveModifier == KeyCode.None && (modifierInput == KeyCode.None || modifierInput == keyMapping.ActiveKey)) || (keyMapping.EffectiveModifier != KeyCode.None && modifierInput == keyMapping.EffectiveModifier))
                    {
                        keyMapping.Owner.Execute();
                    }
                }
            }

            if (!GodModeCommand.IsFreeCameraActive)
			{
				movementInput.ProcessMovement();
			}
        }

        // Stored at the end of the frame, so it holds the previous position during the next
        // Update.
        lastMousePosition = Input.mousePosition;
    }
}

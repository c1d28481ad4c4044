/*
 * Handles server messages for targeting, HTML panels, the login flow, music, effects, sounds,
 * store replies, batched script messages and module disconnects, and sends target-selection
 * replies back. Most in-game handlers first check InGameState and drop the message with a warning
 * if the game state hasn't been entered. Login handlers instead require the Login app state and
 * call ExitGame in any other state. The three Send methods reuse EntityStateMessage on one route,
 * each filling a different subset of its fields.
 */
using UnityEngine;
using FMOD;
using FMOD.Studio;
using CoreUtil.ShardEngineMath;
using System;
using Debug = UnityEngine.Debug;

public partial class ClientModule : ModuleBase
{
    /// <summary>
    /// When Valid is false, Pos and TargetID are ignored and the reply carries a zero position and
    /// target id 0. A valid Pos is converted to server coordinates before sending.
    /// </summary>
    public void SendTargetLocRequestResponse(bool Valid, Vector3 Pos, ulong TargetID)
    {
        var _location = Vec3.Zero;
        ulong _targetid = 0;
        if (Valid)
        {
            _location = PositionConverter.ConvertToServerPos(Pos, false);
            _targetid = TargetID;
        }

        // IsActive carries the validity flag; the message goes out with 0 and DeliveryMode.None,
        // as in the other target replies.
        MessageSerializer.SerializeAndSendMessage (EntityStateMessage.MessageRoute, 
            new EntityStateMessage {IsActive = Valid, Position = _location, EntityId = _targetid }, 0, DeliveryMode.None);
    }

    /// <summary>
    /// Unlike the location reply, ObjectId is sent even when Valid is false, and Position keeps its
    /// default value.
    /// </summary>
    public void SendTargetDynObjRequestResponse(bool Valid, ulong ObjectId)
    {
        MessageSerializer.SerializeAndSendMessage (EntityStateMessage.MessageRoute, 
            new EntityStateMessage {IsActive = Valid, EntityId = ObjectId }, 0, DeliveryMode.None);
    }

    /// <summary>
    /// Removes the panel named "html_" plus the message's Name, the same naming that
    /// HandleExecuteJavascriptMessage uses, so both address the same window.
    /// </summary>
    private void HandleCloseHtmlWindowMessage(NetworkMessage message)
    {
        if (!InGameState())
        {
            Debug.LogWarning("CloseHtmlWindowMessage receieved before we have entered the game state");
            return;
        }
        ActionEntry InCloseHtmlWindowMessage = MessageSerializer.DeserializeData<ActionEntry>(message.Payload.Data);
        string PanelName = "html_" + InCloseHtmlWindowMessage.Name;
        FloatingPanelManager.Instance.RemovePanel(PanelName);
    }

    /// <summary>
    /// Switches InputController into a server-driven target mode that matches the requested kind,
    /// then refreshes the target quick keys so the UI reflects the new mode.
    /// </summary>
    private void HandleRequestClientTargetMessage(NetworkMessage message)
    {
        if (!InGameState())
        {
            Debug.LogWarning("RequestClientTargetMessage receieved before we have entered the game state");
            return;
        }
        RequestClientTargetMessage InRequestClientTargetMessage = MessageSerializer.DeserializeData<RequestClientTargetMessage>(message.Payload.Data);
        // Kinds other than AnyObject, DynObject and Loc leave TargetRequestType unchanged, but the
        // quick keys below are still refreshed.
        if (InRequestClientTargetMessage.Kind == RequestClientTargetMessage.TargetKind.AnyObject)
        {
            InputController.Instance.TargetRequestType = InputController.TargetRequestType2.ServerAnyObj;
        }
        else if (InRequestClientTargetMessage.Kind == RequestClientTargetMessage.TargetKind.DynObject)
        {
            InputController.Instance.TargetRequestType = InputController.TargetRequestType2.ServerDynObj;
        }
        else if (InRequestClientTargetMessage.Kind == RequestClientTargetMessage.TargetKind.Loc)
        {
            InputController.Instance.TargetRequestType = InputController.TargetRequestType2.ServerLoc;
            // A Flags value of zero means no placement preview; a nonzero value is passed with
            // Name, Origin and Direction, the last two converted to client vectors by
            // PositionConverter.
            if (InRequestClientTargetMessage.Flags != 0)
            {
                InputController.Instance.CreatePlacementPreview(InRequestClientTargetMessage.Flags, InRequestClientTargetMessage.Name,
                    PositionConverter.CreateFromVec3(InRequestClientTargetMessage.Origin),
                    PositionConverter.CreateFromVec3(InRequestClientTargetMessage.Direction));
            }
        }

        InputController.Instance.UpdateTargetQuickKeys();
    }

    /// <summary>
    /// A login-wait notice is acted on only in the Login app state; in any other state it is
    /// treated as a reason to leave the game rather than ignored.
    /// </summary>
    private void HandleLoginWaitMessage(NetworkMessage message)
    {
        if (ApplicationController.Instance.LoginEventHandler == ApplicationController.AppState.Login)
        {
            Debug.Log(System.DateTime.UtcNow.ToString ("MM/dd HH:mm:ss tt") + " [ClientModule::HandleLoginWaitMessage]");
            LoginWaitMessage LoginWaitMessage = MessageSerializer.DeserializeData<LoginWaitMessage>(message.Payload.Data);

            // Reason is forwarded unchanged for ApplicationController to present.
            ApplicationController.Instance.OnLoginWait (LoginWaitMessage.Reason);
        }
        else
        {
            Debug.Log(System.DateTime.UtcNow.ToString ("MM/dd HH:mm:ss tt") + " [ClientModule::HandleLoginWaitMessage] Not in login state");
            ApplicationController.Instance.ExitGame (false, true);
        }
    }

    public void Shutdown()
    {
    }

    /// <summary>
    /// Carries no payload that is read here; only the app state decides between starting account
    /// create-or-link and exiting.
    /// </summary>
    private void HandleLoginLinkOrCreateAccountMessage(NetworkMessage message)
    {
        if (ApplicationController.Instance.LoginEventHandler == ApplicationController.AppState.Login)
        {
            Debug.Log("[ClientModule::HandleLoginLinkOrCreateAccountMessage]");
            ApplicationController.Instance.OnLoginCreateOrLinkAccount ();
        }
        else
        {
            Debug.Log("[ClientModule::HandleLoginLinkOrCreateAccountMessage] Not in login state");
            ApplicationController.Instance.ExitGame (false, true);
        }
    }

    /// <summary>
    /// An empty Label stops the current music. A non-empty label is checked against the FMOD Studio
    /// system first, so an unknown event name is silently ignored and the current music keeps
    /// playing.
    /// </summary>
    private void HandlePlayMusicEvent(PositionRecord musicEvent)
    {
        if (!InGameState())
        {
            Debug.LogWarning("PlayMusicEvent receieved before we have entered the game state");
            return;
        }

        if (musicEvent.Label == "")
        {
            ApplicationController.Instance.Player.StopMusic();
        }
        else
        {
            EventDescription tempMusicEventDescription;
            // Only the result code is used; the event description from getEvent is discarded.
            RESULT result = FMODUnity.RuntimeManager.StudioSystem.getEvent(musicEvent.Label, out tempMusicEventDescription);

            if (result == RESULT.OK)
                ApplicationController.Instance.Player.PlayMusic(musicEvent.Label);
        }
    }

    /// <summary>
    /// Queue position updates reach ApplicationController only during login; outside the Login
    /// state, as with the other login messages, the client exits.
    /// </summary>
    private void HandleLoginQueueUpdateMessage(NetworkMessage message)
    {
        if (ApplicationController.Instance.LoginEventHandler == ApplicationController.AppState.Login)
        {
            Debug.Log("[ClientModule::HandleRegionLoginFailedMessage]");
            LoginQueueStrings LoginQueueUpdateMessage = MessageSerializer.DeserializeData<LoginQueueStrings>(message.Payload.Data);

            // FirstIndex and SecondIndex are passed through in that order without changes.
            ApplicationController.Instance.OnLoginQueueUpdate (LoginQueueUpdateMessage.FirstIndex, LoginQueueUpdateMessage.SecondIndex);
        }
        else
        {
            Debug.Log("[ClientModule::HandleRegionLoginFailedMessage] Not in login state");
            ApplicationController.Instance.ExitGame (false, true);
        }
    }

    /// <summary>
    /// No game-state check is made here, so this store reply is handled in any state.
    /// </summary>
    private void HandleInGameStoreGetSectionsResponseMessage(NetworkMessage message)
    {
        PatchEntry InGameStoreGetSectionsResponseMessage = MessageSerializer.DeserializeData<PatchEntry>(message.Payload.Data);

        Debug.Log("[ClientModule::HandleInGameStoreGetSectionsResponseMessage] uuid:" + InGameStoreGetSectionsResponseMessage.PatchName);
        // PatchName, logged as the uuid, and FileName are forwarded with the GET_SECTIONS command
        // to the store fallback callback.
        ApplicationController.Instance.StoreRequestFallback.Invoke(StoreCommand.GET_SECTIONS, InGameStoreGetSectionsResponseMessage.PatchName, InGameStoreGetSectionsResponseMessage.FileName);
    }

    /// <summary>
    /// Unpacks a batch of script messages and dispatches each item to MessageRouter by its Name, in
    /// payload order; an empty Items list dispatches nothing.
    /// </summary>
    private void HandleIncomingScriptClientMessage(NetworkMessage message)
    {
        if (!InGameState())
        {
            Debug.LogWarning("IncomingScriptClientMessage receieved before we have entered the game state");
            return;
        }
        PayloadSet ScriptClientMessage = MessageSerializer.DeserializeData<PayloadSet>(message.Payload.Data);
        foreach (PayloadItem SingleScriptClientMessage in ScriptClientMessage.Items)
        {
            MessageRouter.HandleMessage(SingleScriptClientMessage.Name, SingleScriptClientMessage.Node);
        }
    }

    /// <summary>
    /// Losing the gameplay or clusterControl module exits the game. Losing login reports a login
    /// failure only while still in the login state. Any other module name is only logged.
    /// </summary>
    protected override void OnModuleDisconnect(string connectionId, string moduleName)
    {
        Debug.Log(System.DateTime.UtcNow.ToString ("MM/dd HH:mm:ss tt") + " [ClientModule::OnModuleDisconnect] Module Disconnected: " + moduleName);
        if (moduleName == "gameplay" || moduleName == "clusterControl")
        {
            ApplicationController.Instance.ExitGame(false, true);
        }
        else if (moduleName == "login")
        {
            if (ApplicationController.Instance.IsLoginState)
            {
                ApplicationController.Instance.OnLoginFailed("Disconnected from Login Server!", "LoginConnection3");
            }
        }
    }

    /// <summary>
    /// Chooses one of three cases by id. If ActorId and OwnerId are both nonzero, a projectile
    /// plays from actor to owner. If only ActorId is nonzero, the effect plays on that dynamic
    /// object. If ActorId is zero, it plays at Position, even when OwnerId is nonzero.
    /// </summary>
    private void HandlePlayEffectEvent(ActorSpawnedMessage effectEvent)
    {
        if (!InGameState())
        {
            Debug.LogWarning("PlayEffectEvent receieved before we have entered the game state");
            return;
        }

        if (effectEvent.ActorId != 0 && effectEvent.OwnerId != 0)
        {
            GameObject SourceObject = ClientObjectManager.Instance.GetObjectById(effectEvent.ActorId);
            if (SourceObject != null)
            {
                GameObject TargetObject = ClientObjectManager.Instance.GetObjectById(effectEvent.OwnerId);
                // The projectile is skipped without a warning if either object isn't found.
                if (TargetObject != null)
                {
                    ClientObjectManager.Instance.PlayProjectileEffect(effectEvent.ActorName, SourceObject, TargetObject,
                        effectEvent.Scale, effectEvent.Health, effectEvent.Model, effectEvent.MaxHealth, effectEvent.Faction);
                }
            }
        }
        else if (effectEvent.ActorId != 0)
        {
            DynamicObject dynamicObject = ClientObjectManager.Instance.GetDynamicObjectById(effectEvent.ActorId);
            if (dynamicObject != null)
                dynamicObject.PlayEffect(effectEvent.ActorName, effectEvent.Health, effectEvent.Model);
        }
        else
        {
            // Position arrives in server coordinates and is converted to client space first.
            Vector3 LocationVector3 = PositionConverter.ConvertToClientPos(effectEvent.Position, false);
            ClientObjectManager.Instance.PlayEffectAtLocation(effectEvent.ActorName, LocationVector3, effectEvent.Health, effectEvent.Model);
        }
    }

    /// <summary>
    /// IsVisible is reused to carry whether the target is a structure; no position is sent.
    /// </summary>
    public void SendTargetAnyObjRequestResponse(bool Valid, bool TargetIsStruct, ulong TargetID)
    {
        MessageSerializer.SerializeAndSendMessage (EntityStateMessage.MessageRoute, 
            new EntityStateMessage {IsActive = Valid, IsVisible = TargetIsStruct, EntityId = TargetID },  0, DeliveryMode.None);
    }

    /// <summary>
    /// Runs a script string in an open HTML panel named "html_" plus Key. The message is dropped if
    /// Key or Description is null or no panel position is registered under that name.
    /// </summary>
    private void HandleExecuteJavascriptMessage(NetworkMessage message)
    {
        if (!InGameState())
        {
            Debug.LogWarning("ExecuteJavascriptMessage receieved before we have entered the game state");
            return;
        }

        var executeMessage = MessageSerializer.DeserializeData<KeyDescription>(message.Payload.Data);
        if (executeMessage.Key != null && executeMessage.Description != null)
        {
            string PanelName = "html_" + executeMessage.Key;
            if (FloatingPanelManager.Instance.HasPanelPosition (PanelName))
            {
                // This is a direct cast, so a panel registered under this name that isn't an
                // HtmlWindow throws here.
                HtmlWindow PanelWindow = (HtmlWindow)FloatingPanelManager.Instance.GetPanel (PanelName);
                // Unity's bool conversion on the object is false for both null and destroyed
                // windows, so the script is skipped in either case.
                if (PanelWindow) 
                {
                    PanelWindow.ExecuteJavascriptString (executeMessage.Description);
                }
            }
        }
    }

    private void HandleStopObjectSoundEvent(ActorStatusMessage soundEvent)
    {
        if (!InGameState())
        {
            Debug.LogWarning("StopObjectSoundEvent receieved before we have entered the game state");
            return;
        }

        // Unlike the effect handler, a missing object here throws instead of being ignored, so the
        // exception propagates to whoever called this handler.
        DynamicObject dynamicObject = ClientObjectManager.Instance.GetDynamicObjectById(soundEvent.ActorId);
        if (dynamicObject == null)
        {
            throw new Exception("[ClientModule::HandlePlayObjectSoundMessage] Recieved HandlePlayObjectSoundMessage for object " + soundEvent.ActorId + " does not exist in scene");
        }
        else
        {
            // ActorName, IsAlive and Progress are passed through to StopSound as received.
            dynamicObject.StopSound(soundEvent.ActorName, soundEvent.IsAlive, soundEvent.Progress);
        }
    }

    /// <summary>
    /// Like the sections reply, this runs in any state; EntryName, logged as the uuid, and
    /// EntryDetail are forwarded with the PURCHASE_SUBSCRIPTION command.
    /// </summary>
    private void HandleInGameStorePurchaseSubscriptionResponseMessage(NetworkMessage message)
    {
        GameStringTable InGameStorePurchaseSubscriptionResponseMessage = MessageSerializer.DeserializeData<GameStringTable>(message.Payload.Data);
        Debug.Log("[ClientModule::HandleInGameStorePurchaseSubscriptionResponseMessage] uuid:" + InGameStorePurchaseSubscriptionResponseMessage.EntryName);
        ApplicationController.Instance.StoreRequestFallback.Invoke(StoreCommand.PURCHASE_SUBSCRIPTION, InGameStorePurchaseSubscriptionResponseMessage.EntryName, InGameStorePurchaseSubscriptionResponseMessage.EntryDetail);
    }

}

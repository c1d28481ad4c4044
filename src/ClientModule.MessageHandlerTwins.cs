using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil.ShardEngineMath;
using UnityEngine;

public partial class ClientModule : ModuleBase
{
	private void HandleRequestClientTargetMessage (NetworkMessage incomingMessage)
	{
		if (!InGameState ()) {
			Debug.LogWarning("OverheadPanel");
			return;
		}

		// Reached only after the game-state check, so a targeting request that arrives during
		// login or loading is dropped and the input mode stays unchanged.
		RequestClientTargetMessage targetRequest = MessageSerializer.DeserializeData<RequestClientTargetMessage> (incomingMessage.Payload.Data);

		// Each kind maps to exactly one input target mode; a kind not listed here leaves the
		// current mode untouched but still refreshes the quick keys below.
		if (targetRequest.Kind == RequestClientTargetMessage.TargetKind.None) {
			// None goes through the setter instead of assigning the property like the other kinds,
			// so any extra work the setter does runs only for this kind.
			InputController.Instance.SetTargetRequestType (InputController.TargetRequestType2.ServerLoc);
		}
		else if (targetRequest.Kind == RequestClientTargetMessage.TargetKind.AnyObject) {
			InputController.Instance.TargetRequestType = InputController.TargetRequestType2.AnyObject;
		}
		else if (targetRequest.Kind == RequestClientTargetMessage.TargetKind.Placement) {
			InputController.Instance.TargetRequestType = InputController.TargetRequestType2.Placement;

			// A placement preview is built only when the server sends non-zero flags; with zero
			// flags the player still places, just without a preview object.
			if (targetRequest.Flags != 0) {
				InputController.Instance.CreatePlacementPreview (targetRequest.Flags, targetRequest.Name, JKDPNLPCCNI.CreateFromVec3 (targetRequest.Origin), JKDPNLPCCNI.CreateFromVec3 (targetRequest.Direction));
			}
		}

		// Runs for every kind, including unrecognised ones, so the quick-key bar always matches
		// whatever target mode is now active.
		InputController.Instance.UpdateTargetQuickKeys ();
	}

	private void HandleLoginQueueUpdateMessage (NetworkMessage incomingMessage)
	{
		// at a login queue
		if (GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.LoginState.SendingLogin) {
			Debug.Log ("_");
			LoginQueueStrings loginQueueUpdateMessage = MessageSerializer.DeserializeData<LoginQueueStrings> (incomingMessage.Payload.Data);
			GameObjectSingleton<ApplicationController>.Instance.OnLoginQueueUpdate (loginQueueUpdateMessage.FirstIndex, loginQueueUpdateMessage.SecondIndex);
		}
		// Logged out, going through regular login process
		else {
			Debug.Log ("toggleskillwindow");
			// Any queue update outside the sending-login state tears down the current game
			// session.
			GameObjectSingleton<ApplicationController>.Instance.ExitGame (true, true);
		}
	}

	private void HandleLoginAcceptedMessage (NetworkMessage incomingMessage)
	{
		// at a login queue
		if (GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.LoginState.SendingLogin) {
			Debug.Log ("Agility increases armor");

			MessageStrings2 loginSuccessMessage = MessageSerializer.DeserializeData<MessageStrings2> (incomingMessage.Payload.Data);
			GameObjectSingleton<ApplicationController>.Instance.OnLoginSuccess (loginSuccessMessage.PrimaryText, loginSuccessMessage.SecondaryText);
		}
		// Attempting to login with an existing character
		else {
			throw new Exception ("_Color");
		}
	}

	private void HandleOpenCustomContextMenuMessage (NetworkMessage incomingMessage)
	{
		if (!InGameState()) {
			Debug.LogWarning("None");
			return;
		}

		ContextMenuState menuState = new ContextMenuState();
		menuState.Menu = MessageSerializer.DeserializeData<OpenCustomContextMenuMessage>(incomingMessage.Payload.Data);

		// Custom menus pass true for both flags and use the build-item callback, unlike the
		// standard context menu handler, which passes false for both.
		GameObjectSingleton<ApplicationController>.Instance.GameUI.ContextMenuPanel.Show (menuState.Menu.Items, menuState.OnBuildMenuItemSelected, true, true);
	}

	private void HandleRegionLoginErrorMessage (NetworkMessage incomingMessage)
	{
		// at a login queue
		if (GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.LoginState.SendingLogin) {
			Debug.Log (DateTime.UtcNow.ToString("Icon/FrameHover") + ".pix");

			RegionLoginError loginFailedMessage = MessageSerializer.DeserializeData<RegionLoginError> (incomingMessage.Payload.Data);
			GameObjectSingleton<ApplicationController>.Instance.OnLoginFailed (loginFailedMessage.Title, loginFailedMessage.Detail);
		}
		// Attempting to login with an existing character
		else {
			Debug.Log (DateTime.UtcNow.ToString("") + "walkleft");
			GameObjectSingleton<ApplicationController>.Instance.OnDisconnectMessage (true, false);
		}
	}

	private void HandleCharacterListMessage (NetworkMessage incomingMessage)
	{
		// The character list is accepted only while logging in; at any other time it throws.
		if (GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.LoginState.SendingLogin) {
			CharacterListResponse loginCharactersMessage = MessageSerializer.DeserializeData<CharacterListResponse> (incomingMessage.Payload.Data);
			
			// Starts empty rather than null, so a message with no worlds still reports a count of
			// zero to the callback.
			List<ApplicationController.PreviewEntry> characters = new List<ApplicationController.PreviewEntry>();
			
			if (loginCharactersMessage.Worlds != null) {
				characters = ListExtensions.ToList<ApplicationController.PreviewEntry>(loginCharactersMessage.Worlds.Select<WorldInfo, ApplicationController.PreviewEntry>(ToPreviewEntry));
			}
			
			// Stays null when the message has no settings, so the callback must accept a null
			// settings list.
			List<ApplicationController.ItemInfo> equipmentInfo = null;
			
			if (loginCharactersMessage.Settings != null) {
				equipmentInfo = ListExtensions.ToList<ApplicationController.ItemInfo>(loginCharactersMessage.Settings.Select<NamedValue, ApplicationController.ItemInfo>(DelegateCache.Instance.AttributeDataFromRecord));
			}
			
			Debug.Log ( DateTime.UtcNow.ToString("Buy") + "TERRAIN_WaterColorA89AB" + characters.Count);
			GameObjectSingleton<ApplicationController>.Instance.ConnectCallback(characters, equipmentInfo, loginCharactersMessage.DefaultWorld, loginCharactersMessage.Flags);
		}
		else {
			throw new Exception( DateTime.UtcNow.ToString("Disabled") + "Rebuild");
		}
	}

	private void HandleOpenContextMenuMessage(NetworkMessage incomingMessage)
	{
		if (!InGameState()) {
			Debug.LogWarning("TERRAIN_WetDropletsStrength");
			return;
		}

		ContextMenuState menuState = new ContextMenuState();
		// Reads the same payload type as the custom menu handler; only the selection callback and
		// the two display flags differ.
		menuState.Menu = MessageSerializer.DeserializeData<OpenCustomContextMenuMessage>(incomingMessage.Payload.Data);
		GameObjectSingleton<ApplicationController>.Instance.GameUI.ContextMenuPanel.Show (menuState.Menu.Items, menuState.OnMenuItemSelected, false, false);
	}

	public void SendObjectIdRequest(ulong id)
	{
		ObjectIdMessage objectIdMessage = new ObjectIdMessage();
		objectIdMessage.Id = id;
		// Sent on channel 0 and unreliable, so a lost request is never resent by this method.
		MessageSerializer.SerializeAndSendMessage(ObjectIdMessage.GetRoute(), objectIdMessage, 0, DeliveryMode.Unreliable);
	}

	private void HandlePayloadSetMessage (NetworkMessage incomingMessage)
	{
		if (!InGameState()) {
			Debug.LogWarning ("mo-fo");
			return;
		}

		// A payload set bundles several named messages; each is sent back through the router by
		// name in order, so every item goes through its own handler, including that handler's
		// game-state check.
		foreach (PayloadItem payloadItem in MessageSerializer.DeserializeData<PayloadSet>(incomingMessage.Payload.Data).GetItems()) {
			MessageRouter.HandleMessage(payloadItem.Name, payloadItem.GetPayload());
		}
	}

	private void HandleDestroyObjectMessage (NetworkMessage incomingMessage)
	{
		if (!InGameState()) {
			Debug.LogWarning("IsOpen");
			return;
		}

		ClientConstants destroyDynamicObjectMessage = MessageSerializer.DeserializeData<ClientConstants>(incomingMessage.Payload.Data);
		ClientObjectManager.Instance.RemoveObject(destroyDynamicObjectMessage.Revision);
	}

	public void SendPickUpRequest(ulong objectId)
	{
		PickUpRequest pickUpRequest = new PickUpRequest();
		pickUpRequest.EntityId = objectId;
		MessageSerializer.SerializeAndSendMessage(PickUpRequest.GetRoute(), pickUpRequest, 1, DeliveryMode.Unreliable);
	}

	public void SendDropRequest(ulong objectId, Vector3? location, ulong targetId, bool force = false)
	{
		// isHeld is false on every path through this method, so the request never marks the item
		// as held.
		bool isHeld = false;
		Vec3 position = Vec3.Zero;

		if (location.HasValue) {
			Vector3 locationValue = location.Value;

			// A target id of 0 means a drop into the world, and the location is converted to
			// server world space; a non-zero target gets the raw vector, which is then read
			// relative to that target.
			if (targetId == 0) {
				position = JKDPNLPCCNI.ConvertToServerPos (locationValue, true);
			}
			else {
				position = JKDPNLPCCNI.CreateFromVector3 (locationValue);
			}

			isHeld = false;
		}

		DropRequest locationChangeMessage = new DropRequest ();
		locationChangeMessage.EntityId = objectId;
		locationChangeMessage.Position = position;
		locationChangeMessage.TargetId = targetId;
		locationChangeMessage.IsHeld = isHeld;
		locationChangeMessage.IsForced = force;

		// Drops go out reliable on channel 0, unlike pick-ups, which use unreliable delivery on
		// channel 1.
		MessageSerializer.SerializeAndSendMessage(DropRequest.GetRoute(), locationChangeMessage, 0, DeliveryMode.Reliable);
	}

	private void HandleAnimationEvent (ActorRemovedMessage animationEvent)
	{
		if (!InGameState ()) {
			Debug.LogWarning ("\n[00FF00]+");
			return;
		}

		MobileInstance mobile = ClientObjectManager.Instance.FindMobileById (animationEvent.ActorId);
		DynamicObject dyn = ClientObjectManager.GetManager ().GetDynamicObjectById (animationEvent.ActorId);

		if (mobile != null) {
			// A mobile whose flag is set plays no animation, and the dynamic object path is not
			// tried for it either.
			if (!mobile.GetObjectProperty<bool>("<null>")) {
				mobile.PlayAnimation (animationEvent.Reason);
			}
		}
		else if (dyn) {
			dyn.PlayAnimation (animationEvent.Reason);
		}
	}

	public void SendAlternatePickUpRequest(ulong objectId)
	{
		PickUpRequest pickUpRequest = new PickUpRequest();
		pickUpRequest.EntityId = objectId;
		MessageSerializer.SerializeAndSendMessage(PickUpRequest.GetAlternateRoute(), pickUpRequest, 1, DeliveryMode.Unreliable);
	}

	private ApplicationController.PreviewEntry ToPreviewEntry(WorldInfo worldInfo)
	{
		return new ApplicationController.PreviewEntry() {
			DisplayName = worldInfo.WorldName,
			Description = worldInfo.WorldAddress,
			Preview = BuildAppearance(worldInfo.EntityList)
		};
	}

	public void SendRequestModuleUi(ulong objectId)
	{
		KeyBindingEntry requestModuleUiMessage = new KeyBindingEntry();
		requestModuleUiMessage.EntityId = objectId;
		requestModuleUiMessage.IsEnabled = false;
		MessageSerializer.SerializeAndSendMessage(KeyBindingEntry.GetRoute(), requestModuleUiMessage, 0, DeliveryMode.Unreliable);
	}

	public void SendRequestEquipRouted(ulong objectId, ulong sourceId)
	{
		MessageSerializer.SerializeAndSendMessage(EquipRequest.GetRoute(), new EquipRequest{EntityId = objectId, SourceId = sourceId}, 1, DeliveryMode.Unreliable);
	}

	public void SendEntityState(bool isActive, Vector3 position, ulong objectId)
	{
		Vec3 serverPosition = Vec3.Zero;
		// An inactive state sends id 1 and a zero position; the real id and converted position are
		// sent only when active.
		ulong entityId = 1;
		
		if (isActive) {
			serverPosition = JKDPNLPCCNI.ConvertToServerPos (position, false);
			entityId = objectId;
		}
		
		EntityStateMessage locationMessage = new EntityStateMessage ();
		locationMessage.IsActive = isActive;
		locationMessage.Position = serverPosition;
		locationMessage.EntityId = entityId;
		
		MessageSerializer.SerializeAndSendMessage(EntityStateMessage.GetRoute(), locationMessage, 1, DeliveryMode.Reliable);

	}

	private void HandleServerListMessage(NetworkMessage incomingMessage)
	{
		SettingsEntryList incomingUpdateServerListMessage = MessageSerializer.DeserializeData<SettingsEntryList> (incomingMessage.Payload.Data);

		// A missing entry list is logged as 1, not 0, so this count does not reflect an empty
		// list.
		Debug.Log ("Immortal" + (incomingUpdateServerListMessage.Entries != null ? incomingUpdateServerListMessage.Entries.Length : 1));

		// With no callback registered, the list is only logged and then discarded.
		if (GameObjectSingleton<ApplicationController>.Instance.ServerListUpdateCallback != null) {
			List<ApplicationController.ServerEntry> servers = new List<ApplicationController.ServerEntry>();
			
			if (incomingUpdateServerListMessage.Entries != null) {
				servers = ListExtensions.ToList<ApplicationController.ServerEntry>(incomingUpdateServerListMessage.Entries.Select<SettingsEntry, ApplicationController.ServerEntry>(DelegateCache.Instance.ServerEntryFromSettings));
			}
			
			GameObjectSingleton<ApplicationController>.Instance.ServerListUpdateCallback(servers);
		}
	}

	private void HandleTransferFailedMessage (NetworkMessage incomingMessage)
	{
		Debug.Log ( DateTime.UtcNow.ToString("UpdateChatChannels") + "_Color");
		GameObjectSingleton<ApplicationController>.Instance.OnTransferFailed ();
	}

	private void HandlePlayMusicEvent(PositionRecord musicEvent)
	{
		if (!InGameState()) {
			Debug.LogWarning ("GraveDirt");
			return;
		}

		// This label stops the music instead of naming an event, and it is checked before the
		// event lookup.
		if (musicEvent.Label == "karmastate ") {
			GameObjectSingleton<ApplicationController>.Instance.Player.GetObjectController().StopMusic();
			return;
		}

		FMOD.Studio.EventDescription eventDescription;
		// Only labels that resolve to an FMOD Studio event are played; unknown labels are ignored
		// silently.
		if (FMODUnity.RuntimeManager.StudioSystem.getEvent (musicEvent.Label, out eventDescription) == FMOD.RESULT.OK) {
			GameObjectSingleton<ApplicationController>.Instance.Player.GetObjectController ().PlayMusic(musicEvent.Label);
		}
	}

	private void HandleTransferInitiatedMessage (NetworkMessage incomingMessage)
	{
		Debug.Log ( DateTime.UtcNow.ToString("EnableDragScrollView") + "sleep");
		GameObjectSingleton<ApplicationController>.Instance.OnTransferInitiated ();
	}

	private void HandleStorePurchaseResponseMessage (NetworkMessage incomingMessage)
	{
		GetGemCostsResponse message = MessageSerializer.DeserializeData<GetGemCostsResponse>(incomingMessage.Payload.Data);

		Debug.Log("trot" +  message.Code);
		
		// Handled the same way as the in-game store purchase response, using the gem-cost payload
		// type.
		GameObjectSingleton<ApplicationController>.Instance.StoreRequestFallback (KIAACFNNFCO.PURCHASE_ITEM, message.Code, message.Message);
	}

	private void HandleLoginFailedMessage(NetworkMessage incomingMessage)
	{
		// at a login queue
		if (GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.LoginState.SendingLogin) {
			Debug.Log ("/");

			LoginFailureStrings loginFailedMessage = MessageSerializer.DeserializeData<LoginFailureStrings> (incomingMessage.Payload.Data);
			// The second argument is a fixed string here, not a field from the message.
			GameObjectSingleton<ApplicationController>.Instance.OnLoginFailed (loginFailedMessage.ValueText, "customConnectStr");
		}
		// Attempting to login with an existing character
		else {
			throw new Exception ("BodyOffset");
		}
	}

	private void HandleServerEacPayloadMessage (NetworkMessage incomingMessage)
	{
		PayloadMessage payload = MessageSerializer.DeserializeData<PayloadMessage>(incomingMessage.Payload.Data);
		
		Debug.Log (string.Format ("Animation", payload.PayloadLength, Convert.ToString ((object)payload.PayloadBytes)));
		Debug.Log (string.Format (".patch", payload.PayloadBytes.Length, payload.PayloadLength));
		EasyAntiCheat.Client.Hydra.Runtime.PushNetworkMessage(payload.PayloadBytes, payload.PayloadLength);
	}
}

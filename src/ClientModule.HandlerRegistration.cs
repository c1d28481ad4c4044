/*
 * Registers this client module's handlers for network messages and implements several of those
 * handlers along with outgoing requests. The constructor binds each incoming message type name to
 * a handler, then runs InitEAC, which adds the server anti-cheat handler only when the runtime
 * reports itself active. Incoming handlers deserialize the payload at
 * message.MAGBMNLCJDC.FHOHBIPHELL into a typed object and pass its fields to the
 * ApplicationController singleton, ClientObjectManager or FloatingPanelManager. Many of them first
 * check the controller's LoginEventHandler for the Login or Game state. Send methods build a
 * message object and hand it to MessageSerializer with its type name, and OnModuleConnect picks
 * which opening message to send from the connecting module's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EasyAntiCheat.Client.Hydra;
using UnityEngine;

public partial class ClientModule : ModuleBase
{
	/// <summary>
	/// Accepted only while the controller is in the Login state, where the payload's ValueText goes
	/// to the account create-or-link failure callback. In any other state the message is logged as
	/// out of sequence and ExitGame(false, true) is called.
	/// </summary>
	private void HandleLoginLinkAccountFailedMessage(NetworkMessage message)
	{
		if (GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.AppState.Login)
		{
			Debug.Log("[ClientModule::HandleLoginLinkAccountFailedMessage]");
			LoginLinkStrings failure = MessageSerializer.DeserializeData<LoginLinkStrings>(message.MAGBMNLCJDC.FHOHBIPHELL);
			GameObjectSingleton<ApplicationController>.Instance.OnLoginCreateOrLinkAccountFailure(failure.ValueText);
		}
		else
		{
			Debug.Log("[ClientModule::HandleLoginLinkAccountFailedMessage] Not in login state");
			GameObjectSingleton<ApplicationController>.Instance.ExitGame(false, true);
		}
	}

	public void SendLinkAccount(string accountName, string accountKey)
	{
		Debug.Log("[ClientModule::SendLinkAccount]");
		// Sent with explicit arguments 0 and DeliveryMode.Reliable, unlike SendFacing and
		// SendGameLoaded, which rely on the serializer's defaults. ThirdText is always an empty
		// string.
		MessageSerializer.SerializeAndSendMessage(LinkAccountMessage.LinkAccountCommandName, new LinkAccountMessage
		{
			FirstText = accountName,
			SecondText = accountKey,
			ThirdText = ""
		}, 0, DeliveryMode.Reliable);
	}

	/// <summary>
	/// Passes "client" and ChatHistory to ModuleBase. Each line pairs a message type name constant
	/// with its handler, and this constructor is where handlers for new incoming types are bound.
	/// </summary>
	public ClientModule(MessageProcessor processor)
		: base(processor, "client", ChatHistory)
	{
		RegisterHandler(RegionLoginError.MessageTypeName, HandleRegionLoginFailedMessage);
		RegisterHandler(CharacterListResponse.MessageTypeName, HandleCharacterListMessage);
		RegisterHandler(StateLabels.TransferRegionMessageName, HandleTransferRegionMessage);
		RegisterHandler(LoginWaitMessage.MessageTypeName, HandleLoginWaitMessage);
		RegisterHandler(ActionDefinition.WorldStateName, HandleWorldStateMessage);
		RegisterHandler(AccountList.IncomingChatMessageName, HandleIncomingChatMessage);
		RegisterHandler(ConfigEntry.SystemMessageName, HandleSystemMessage);
		RegisterHandler(ChangeBatch.ObjectUpdateEventName, HandleObjectUpdateMessage);
		RegisterHandler(StringTable2.ObjectEventName, HandleObjectEventMessage);
		RegisterHandler(SlotCollection.PermanentObjectStateUpdateName, HandlePermanentObjectStateUpdateMessage);
		RegisterHandler(OpenContainerMessage.MessageType, HandleOpenContainerMessage);
		RegisterHandler(CloseContainerMessage.MessageType, HandleCloseContainerMessage);
		RegisterHandler(PayloadSet.IncomingMessageName, HandleIncomingScriptClientMessage);
		RegisterHandler(RequestClientTargetMessage.MessageType, HandleRequestClientTargetMessage);
		RegisterHandler(OpenWindowMessage.OpenDynamicWindowName, HandleOpenDynamicWindowMessage);
		RegisterHandler(CloseDynamicWindowMessage.MessageType, HandleCloseDynamicWindowMessage);
		RegisterHandler(ActionEntry.MessageName, HandleOpenHtmlWindowMessage);
		RegisterHandler(MessageStrings.MessageName, HandleCloseHtmlWindowMessage);
		RegisterHandler(KeyDescription.MessageName, HandleExecuteJavascriptMessage);
		RegisterHandler(ContextMenuItemsMessage.MessageType, HandleContextMenuItemsMessage);
		RegisterHandler(OpenCustomContextMenuMessage.MessageType, HandleOpenCustomContextMenuMessage);
		RegisterHandler(ClientConstants.MessageName, HandleChangeAttachedObjectMessage);
		RegisterHandler(GameTextConstants.TransferInitiatedName, HandleTransferInitiatedMessage);
		RegisterHandler(MiscConstants.TransferFailedName, HandleTransferFailedMessage);
		RegisterHandler(PurchaseItemResponse.MessageName, HandleInGameStorePurchaseItemResponseMessage);
		RegisterHandler(PurchaseGemsResponse.MessageName, HandleInGameStorePurchaseGemsResponseMessage);
		RegisterHandler(GetUserDataResponse.MessageName, HandleInGameStoreGetUserDataResponseMessage);
		RegisterHandler(PatchEntry.MessageName, HandleInGameStoreGetSectionsResponseMessage);
		RegisterHandler(GetItemsForSectionResponse.MessageName, HandleInGameStoreGetItemsForSectionResponseMessage);
		RegisterHandler(GetGemCostsResponse.MessageName, HandleInGameStoreGetGemCostsResponseMessage);
		RegisterHandler(FinalizeGemPurchaseResponse.MessageName, HandleInGameStoreFinalizeGemPurchaseResponseMessage);
		RegisterHandler(RenderStringTable.RedeemPromoKeyResponseType, HandleInGameStoreRedeemPromoKeyResponseMessage);
		RegisterHandler(ClientStringTable.GetSubCostsResponseType, HandleInGameStoreGetSubscriptionCostsResponseMessage);
		RegisterHandler(GameStringTable.PurchaseSubResponseType, HandleInGameStorePurchaseSubscriptionResponseMessage);
		RegisterHandler(UiStringTable.FinalizeSubPurchaseResponseType, HandleInGameStoreFinalizeSubscriptionPurchaseResponseMessage);
		RegisterHandler(SettingsEntryList.ServerListMessageType, HandleServerListUpdate);
		RegisterHandler(MessageStrings2.LoginSuccessName, HandleLoginSuccessMessage);
		RegisterHandler(LoginFailureStrings.LoginFailedName, HandleLoginFailedMessage);
		RegisterHandler(ClientStrings2.ServerSelectMessageType, HandleServerSelectResponseMessage);
		RegisterHandler(LoginQueueStrings.LoginQueueUpdateName, HandleLoginQueueUpdateMessage);
		RegisterHandler(PatchStrings.LoginLinkOrCreateAccountMessageName, HandleLoginLinkOrCreateAccountMessage);
		RegisterHandler(LoginLinkStrings.LoginLinkAccountFailedMessageName, HandleLoginLinkAccountFailedMessage);
		// Runs after every fixed handler is registered, so the anti-cheat handler is only ever
		// added on top of the full set.
		InitEAC();
	}

	private void InitEAC()
	{
		// The connection reset comes before the active check, so it happens whether or not the
		// runtime turns out to be active.
		Runtime.ConnectionReset();
		if (!Runtime.IsActive())
		{
			Debug.Log("EAC is NOT active, make sure to launch the game using the EAC launcher");
			return;
		}
		Debug.Log("Listening for EAC messages from the server");
		// Reached only when the runtime is active. Otherwise the module keeps running with no
		// handler bound for server anti-cheat messages.
		RegisterHandler(PayloadMessage.ServerEacMessageType, HandleServerEACMessage);
	}

	public void SendGameLoaded()
	{
		Debug.Log("[ClientModule::SendGameLoaded]");
		// The flag is cleared before the send, so it is already false by the time the game-loaded
		// message goes out.
		HandlersRegistered = false;
		MessageSerializer.SerializeAndSendMessage(LabelStrings.GameLoadedMessageType, new LabelStrings());
	}

	private void HandleTransferRegionMessage(NetworkMessage message)
	{
		// PrimaryLabel is logged as the destination, and the primary, secondary and tertiary
		// labels are passed to TransferRegion in that order.
		StateLabels transfer = MessageSerializer.DeserializeData<StateLabels>(message.MAGBMNLCJDC.FHOHBIPHELL);
		Debug.Log(DateTime.UtcNow.ToString("MM/dd HH:mm:ss tt") + " [ClientModule::HandleTransferRegionMessage] Transfer to: " + transfer.PrimaryLabel);
		GameObjectSingleton<ApplicationController>.Instance.TransferRegion(transfer.PrimaryLabel, transfer.SecondaryLabel, transfer.TertiaryLabel);
	}

	public void SendFacing(Vector3 position, float facing)
	{
		// The Unity-space position is converted with ConvertToServerPos(position, false) before
		// sending, while facing is sent unchanged in the Scale field.
		MessageSerializer.SerializeAndSendMessage(StancePayload.PlayerSetFacingMessageType, new StancePayload
		{
			Offset = PositionConverter.ConvertToServerPos(position, false),
			Scale = facing
		});
	}

	/// <summary>
	/// The event needs the Game state and an actor id known to ClientObjectManager; if either is
	/// missing, it is logged and dropped. The equipment array becomes a map from item name to
	/// quality, which stays null when the array is null or empty.
	/// </summary>
	private void HandlePlayObjectSoundEvent(ActorEquipmentMessage soundEvent)
	{
		if (!InGameState())
		{
			Debug.LogWarning("PlayObjectSoundEvent receieved before we have entered the game state");
			return;
		}
		DynamicObject dynamicObjectById = ClientObjectManager.Instance.GetDynamicObjectById(soundEvent.ActorId);
		if (dynamicObjectById == null)
		{
			Debug.Log("[ClientModule::HandlePlayObjectSoundMessage] Recieved HandlePlayObjectSoundMessage for object " + soundEvent.ActorId + " does not exist in scene");
			return;
		}
		Dictionary<string, float> dictionary = null;
		if (soundEvent.Equipment != null && soundEvent.Equipment.Length != 0)
		{
			dictionary = new Dictionary<string, float>();
			EquipmentSlot2[] equipment = soundEvent.Equipment;
			foreach (EquipmentSlot2 slot in equipment)
			{
				// Dictionary.Add throws ArgumentException when two slots share an ItemName, so a
				// duplicate name ends the handler before any sound call is made.
				dictionary.Add(slot.ItemName, slot.Quality);
			}
		}
		// IsVisible and IsLocked together choose one of four calls. Locked events go to
		// UpdateSound with IsVisible as its second argument. Unlocked visible events go to
		// PlaySoundWithIdentifierAtLoc, and unlocked hidden ones go to PlaySoundAtLoc. For
		// example, IsVisible=false with IsLocked=true calls UpdateSound(ActorName, false,
		// Durability, "", false, map).
		if (soundEvent.IsVisible)
		{
			if (soundEvent.IsLocked)
			{
				dynamicObjectById.UpdateSound(soundEvent.ActorName, true, soundEvent.Durability, "", false, dictionary);
			}
			else
			{
				dynamicObjectById.PlaySoundWithIdentifierAtLoc(soundEvent.ActorName, soundEvent.Durability, "", false, dictionary);
			}
		}
		else if (soundEvent.IsLocked)
		{
			dynamicObjectById.UpdateSound(soundEvent.ActorName, false, soundEvent.Durability, "", false, dictionary);
		}
		else
		{
			dynamicObjectById.PlaySoundAtLoc(soundEvent.ActorName, soundEvent.Durability, "", false, dictionary);
		}
	}

	private void HandleCloseDynamicWindowMessage(NetworkMessage message)
	{
		if (!InGameState())
		{
			Debug.LogWarning("CloseDynamicWindowMessage receieved before we have entered the game state");
			return;
		}
		CloseDynamicWindowMessage closeMessage = MessageSerializer.DeserializeData<CloseDynamicWindowMessage>(message.MAGBMNLCJDC.FHOHBIPHELL);
		// The panel to remove is found by the Url carried in the message.
		FloatingPanelManager.Instance.RemovePanel(closeMessage.Url);
	}

	protected override void OnModuleConnect(string sourceId, string moduleName)
	{
		Debug.Log(DateTime.UtcNow.ToString("MM/dd HH:mm:ss tt") + " [ClientModule::OnModuleConnect] Module connected: " + moduleName);
		// Both "gameplay" and "clusterControl" receive a LoginMessage carrying the auto user id
		// and the client version. "login" receives a handshake instead, and any other module name
		// sends nothing.
		if (moduleName == "gameplay" || moduleName == "clusterControl")
		{
			MessageSerializer.SerializeAndSendMessage(LoginMessage.LoginMessageTypeName, new LoginMessage
			{
				PrimaryText = GameObjectSingleton<ApplicationController>.Instance.AutoUserId,
				SecondaryText = ApplicationController.c_clientVersion
			});
		}
		else if (moduleName == "login")
		{
			// All three handshake fields are read from the controller and turned into strings with
			// ToString().
			MessageSerializer.SerializeAndSendMessage(HandshakeRequest.LoginHandshakeName, new HandshakeRequest
			{
				Token = GameObjectSingleton<ApplicationController>.Instance.SteamAuthToken.ToString(),
				Host = GameObjectSingleton<ApplicationController>.Instance.ServerRegion.ToString(),
				Platform = GameObjectSingleton<ApplicationController>.Instance.SelectedServerName.ToString()
			});
		}
	}

	private void HandleCharacterListMessage(NetworkMessage message)
	{
		// Unlike the link-failure handler, a character list that arrives outside the Login state
		// throws an exception instead of exiting the game.
		if (GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.AppState.Login)
		{
			CharacterListResponse characterList = MessageSerializer.DeserializeData<CharacterListResponse>(message.MAGBMNLCJDC.FHOHBIPHELL);
			List<ApplicationController.PreviewEntry> list = new List<ApplicationController.PreviewEntry>();
			// A null Worlds array leaves list empty rather than null, while a null Settings array
			// leaves list2 null. The callback receives both exactly as they are.
			if (characterList.Worlds != null)
			{
				// Each world becomes a preview entry, with WorldName as the display name,
				// WorldAddress as the description and BuildAppearance of its EntityList as the
				// preview.
				list = ListExtensions.ToList(Enumerable.Select(characterList.Worlds, (WorldInfo world) => new ApplicationController.PreviewEntry{DisplayName = world.WorldName, Description = world.WorldAddress, Preview = BuildAppearance(world.EntityList)}));
			}
			List<ApplicationController.ItemInfo> list2 = null;
			if (characterList.Settings != null)
			{
				list2 = ListExtensions.ToList(Enumerable.Select(characterList.Settings, (NamedValue setting) => new ApplicationController.ItemInfo{UserName = setting.Key, Password = setting.Value}));
			}
			// The logged count is the number of worlds mapped above, so it is zero when Worlds is
			// null.
			Debug.Log(string.Concat(DateTime.UtcNow.ToString("MM/dd HH:mm:ss tt"), " [ClientModule::HandleCharacterListMessage] Character Count: ", list.Count));
			GameObjectSingleton<ApplicationController>.Instance.ConnectCallback.Invoke(list, list2, characterList.DefaultWorld, characterList.Flags);
		}
		else
		{
			throw new Exception(DateTime.UtcNow.ToString("MM/dd HH:mm:ss tt") + " [ClientModule::HandleCharacterListMessage] Not in login state");
		}
	}

	private bool InGameState()
	{
		// True only for AppState.Game; Login and every other state count as not in game.
		return GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.AppState.Game;
	}

	private void HandleTransferFailedMessage(NetworkMessage message)
	{
		Debug.Log(DateTime.UtcNow.ToString("MM/dd HH:mm:ss tt") + " [ClientModule::HandleTransferFailedMessage]");
		GameObjectSingleton<ApplicationController>.Instance.OnTransferFailed();
	}

	public void SendUpdateRangeOverrideMessage(bool enabled, Vector3 position)
	{
		// Uses the same position conversion as SendFacing and sends the enabled flag in the same
		// message.
		MessageSerializer.SerializeAndSendMessage(ContextMenuRequest.AJGMMCEMEDO, new ContextMenuRequest
		{
			EAJIEGGAMLE = enabled,
			MGLNECDJKHB = PositionConverter.ConvertToServerPos(position, false)
		});
	}

	public void SendCreateAccount(string payload)
	{
		Debug.Log("[ClientModule::SendCreateAccount]");
		// Like SendLinkAccount, this is sent with DeliveryMode.Reliable and the explicit 0
		// argument.
		MessageSerializer.SerializeAndSendMessage(CreateAccountMessage.CreateAccountCommandName, new CreateAccountMessage
		{
			Payload = payload
		}, 0, DeliveryMode.Reliable);
	}

	private void HandleInGameStoreGetItemsForSectionResponseMessage(NetworkMessage message)
	{
		// The response Code is logged as the uuid and then forwarded with Message to
		// StoreRequestFallback under StoreCommand.GET_ITEMS_FOR_SECTION.
		GetItemsForSectionResponse response = MessageSerializer.DeserializeData<GetItemsForSectionResponse>(message.MAGBMNLCJDC.FHOHBIPHELL);
		Debug.Log("[ClientModule::HandleInGameStoreGetItemsForSectionResponseMessage] uuid:" + response.Code);
		GameObjectSingleton<ApplicationController>.Instance.StoreRequestFallback(StoreCommand.GET_ITEMS_FOR_SECTION, response.Code, response.Message);
	}
}

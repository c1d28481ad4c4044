/*
 * Handles the client side of a game session's network traffic. Incoming handlers turn a message
 * payload into a typed object with MessageSerializer.DeserializeData. They then pass the result to
 * the ApplicationController singleton or to ClientObjectManager. Handlers that change in-game
 * objects or UI first check InGameState and drop the message with a warning when it is false. Send
 * methods build a message object and pass it, with its route name, to
 * MessageSerializer.SerializeAndSendMessage, always with 0 and DeliveryMode.DEFAULT. Both store
 * responses reach ApplicationController.StoreRequestFallback, each tagged with its own
 * StoreCommand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using ShardsXML;
using MessageCore;
using EasyAntiCheat.Client;

public partial class ClientModule : ModuleBase
{
	/// <summary>
	/// Static, so one list is shared by every ClientModule instance.
	/// </summary>
	public static List<string> ChatHistory = new List<string>();
    public bool HandlersRegistered;

    /// <summary>
    /// The screen freeze (ApplicationController.CaptureRoutine) waits while this is set; nothing sets it.
    /// </summary>
    public bool FLJCEDLLPDM;

    private void HandleOpenCustomContextMenuMessage(NetworkMessage message)
	{
		// The state object holds the deserialized menu so the choice callback can reach it later.
		// It is created even when the message is dropped.
		ClientModule.ContextMenuState state = new ClientModule.ContextMenuState();
		if (!this.InGameState())
		{
			Debug.LogWarning("OpenCustomContextMenuMessage receieved before we have entered the game state");
		}
		else
		{
			state.Menu = MessageSerializer.DeserializeData<OpenCustomContextMenuMessage>(message.Payload.Data);
			// When the player picks an entry, the panel passes the chosen string to
			// state.RelayMenuChoice45.
			GameObjectSingleton<ApplicationController>.Instance.GameUI.ContextMenuPanel.Initialize(state.Menu.Items, new Action<string>(state.RelayMenuChoice45), true, true);
		}
	}

	private void HandleInGameStoreFinalizeGemPurchaseResponseMessage(NetworkMessage message)
	{
		FinalizeGemPurchaseResponse response = MessageSerializer.DeserializeData<FinalizeGemPurchaseResponse>(message.Payload.Data);
		Debug.Log("[ClientModule::HandleInGameStoreFinalizeGemPurchaseResponseMessage] uuid:" + response.Code);
		// The StoreCommand tag tells the shared fallback which store request this response
		// answers.
		GameObjectSingleton<ApplicationController>.Instance.StoreRequestFallback(StoreCommand.FINALIZE_GEM_PURCHASE, response.Code, response.Message);
	}

	/// <summary>
	/// Returns null for a null list, a null array or an empty array. Otherwise record 0 becomes the
	/// root request and each later record becomes an equipped item, in order. For example, three
	/// records give a root built from [0] with EquippedItems built from [1] and [2].
	/// </summary>
	private ObjectPreviewer.SpawnRequest BuildAppearance(EntityList entities)
	{
		if (entities == null || entities.Entities == null || entities.Entities.Length == 0)
		{
			return null;
		}
		EntityRecord rootRecord = entities.Entities[0];
		ObjectPreviewer.SpawnRequest appearance = new ObjectPreviewer.SpawnRequest
		{
			ObjectId = rootRecord.EntityId,
			Variant = rootRecord.OwnerId,
			ColorCode = rootRecord.Level,
			Scale = PositionConverter.CreateFromVec3(rootRecord.Position),
			PropertyValue = rootRecord.Name
		};
		if (entities.Entities.Length > 1)
		{
			for (int i = 1; i < entities.Entities.Length; i++)
			{
				EntityRecord itemRecord = entities.Entities[i];
				ObjectPreviewer.SpawnRequest item = new ObjectPreviewer.SpawnRequest
				{
					ObjectId = itemRecord.EntityId,
					Variant = itemRecord.OwnerId,
					ColorCode = itemRecord.Level,
					Scale = PositionConverter.CreateFromVec3(itemRecord.Position),
					PropertyValue = itemRecord.Name
				};
				// Each item is built with the same field mapping as the root.
				appearance.EquippedItems.Add(item);
			}
		}
		return appearance;
	}

	public void SendCharacterSelected(int characterIndex)
	{
		MessageSerializer.SerializeAndSendMessage(ClientStrings.MessageTypeName, new ClientStrings
		{
			Id = characterIndex
		}, 0, DeliveryMode.DEFAULT);
	}

	private void HandleChangeAttachedObjectMessage(NetworkMessage message)
	{
		// Same in-game guard as the other object handlers; outside the game the change is
		// discarded.
		if (!InGameState())
		{
			Debug.LogWarning("OpenCustomContextMenuMessage receieved before we have entered the game state");
		}
		else
		{
			ClientConstants attachedObject = MessageSerializer.DeserializeData<ClientConstants>(message.Payload.Data);
			// Only the Revision field of the payload is used.
			ClientObjectManager.Instance.ChangeLocalPlayerObject(attachedObject.Revision);
		}
	}

	public void SendChat(string text)
	{
		// text must be non-null and non-empty, because text[0] is read without a check.
		if (text[0] == '/')
		{
			// A leading slash is swapped for the ".x " prefix, so "/who" is sent as ".x who".
			text = ".x " + text.Substring(1);
		}
		MessageSerializer.SerializeAndSendMessage(ResourceStrings.ChatMessageTypeName, new ResourceStrings
		{
			Text = text
		}, 0, DeliveryMode.DEFAULT);
	}

	private void HandleObjectUpdateMessage(NetworkMessage message)
	{
		if (!InGameState())
		{
			Debug.LogWarning("ObjectUpdateMessage receieved before we have entered the game state");
		}
		else
		{
			ChangeBatch changeBatch = MessageSerializer.DeserializeData<ChangeBatch>(message.Payload.Data);
			// The whole batch of changes goes to the object manager in one call.
			ClientObjectManager.Instance.ProcessObjectUpdates(changeBatch.Changes);
		}
	}

	private void HandleInGameStoreGetUserDataResponseMessage(NetworkMessage message)
	{
		GetUserDataResponse response = MessageSerializer.DeserializeData<GetUserDataResponse>(message.Payload.Data);
		Debug.Log("[ClientModule::HandleInGameStoreGetUserDataResponseMessage] uuid:" + response.Code);
		GameObjectSingleton<ApplicationController>.Instance.StoreRequestFallback(StoreCommand.GET_USER_DATA, response.Code, response.Message);
	}

	public void SendCloseContainerMessage(ulong containerId)
	{
		MessageSerializer.SerializeAndSendMessage(ObjectIdMessage.MessageRoute, new ObjectIdMessage
		{
			Id = containerId
		}, 0, DeliveryMode.DEFAULT);
	}

	private void HandleRegionLoginFailedMessage(NetworkMessage message)
	{
        // A failure during login is shown to the player. In any other app state the client leaves
        // the game instead.
        if (GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.AppState.Login)
        {
            // The timestamp is taken in UTC.
            Debug.Log(DateTime.UtcNow.ToString("MM/dd HH:mm:ss tt") + " [ClientModule::HandleRegionLoginFailedMessage]");
            RegionLoginError loginError = MessageSerializer.DeserializeData<RegionLoginError>(message.Payload.Data);
            GameObjectSingleton<ApplicationController>.Instance.OnLoginFailed(loginError.Title, loginError.Detail);
        }
        else
        {
            Debug.Log(DateTime.UtcNow.ToString("MM/dd HH:mm:ss tt") + " [ClientModule::HandleRegionLoginFailedMessage] Not in login state");
            GameObjectSingleton<ApplicationController>.Instance.ExitGame(false, true);
        }

    }

	public void SendServerSelected(string serverName)
	{
		MessageSerializer.SerializeAndSendMessage(ServerSelectedMessage.ServerSelectedCommandName, new ServerSelectedMessage
		{
			Payload = serverName
		}, 0, DeliveryMode.DEFAULT);
	}

	public void SendPlayerMove(Vector3 position, Vec2[] points, float radius)
	{
		MessageSerializer.SerializeAndSendMessage(EffectPayload.PlayerMoveMessageType, new EffectPayload
		{
			Position = PositionConverter.ConvertToServerPos(position, false),
			Points = points,
			Radius = radius
		}, 0, DeliveryMode.DEFAULT);
	}

	private void HandleObjectEventMessage(NetworkMessage message)
	{
		if (!InGameState())
		{
			Debug.LogWarning("ObjectEventMessage receieved before we have entered the game state");
			return;
		}
		// Each item is tested against the types in the order listed and goes only to the first
		// branch that matches. Items of any other type are skipped.
		foreach (ActorMessage actorEvent in MessageSerializer.DeserializeData<StringTable2>(message.Payload.Data).Items)
		{
			if (actorEvent is ActorRemovedMessage)
			{
				HandlePlayAnimationEvent((ActorRemovedMessage)actorEvent);
			}
			else if (actorEvent is ActorSpawnedMessage)
			{
				HandlePlayEffectEvent((ActorSpawnedMessage)actorEvent);
			}
			else if (actorEvent is ActorMovedMessage)
			{
				HandleStopEffectEvent((ActorMovedMessage)actorEvent);
			}
			else if (actorEvent is ActorEquipmentMessage)
			{
				HandlePlayObjectSoundEvent((ActorEquipmentMessage)actorEvent);
			}
			else if (actorEvent is ActorStatusMessage)
			{
				HandleStopObjectSoundEvent((ActorStatusMessage)actorEvent);
			}
			else if (actorEvent is PositionRecord)
			{
				HandlePlayMusicEvent((PositionRecord)actorEvent);
			}
		}
	}

	public void SendRequestPickUp(ulong objectId)
	{
		MessageSerializer.SerializeAndSendMessage(PickUpRequest.ActionPath, new PickUpRequest
		{
			EntityId = objectId
		}, 0, DeliveryMode.DEFAULT);
	}

	private void HandleTransferInitiatedMessage(NetworkMessage message)
	{
		// The payload is not read; only the arrival of the message matters.
		Debug.Log(DateTime.UtcNow.ToString("MM/dd HH:mm:ss tt") + " [ClientModule::HandleTransferInitiatedMessage]");
		GameObjectSingleton<ApplicationController>.Instance.OnTransferInitiated();
	}

	private void HandleOpenContainerMessage(NetworkMessage message)
	{
		if (!InGameState())
		{
			Debug.LogWarning("OpenContainerMessage receieved before we have entered the game state");
			return;
		}
		OpenContainerMessage openContainer = MessageSerializer.DeserializeData<OpenContainerMessage>(message.Payload.Data);
		// Only the container id from the payload is passed on.
		ClientObjectManager.Instance.OpenContainer(openContainer.Id);
	}
}

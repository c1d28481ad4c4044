/*
 * Handles part of the server-to-client traffic and builds several client requests. Each incoming
 * handler turns incomingMessage.Payload.Data into a typed message with MessageSerializer, then
 * passes its fields to the ApplicationController singleton, its GameUI, FloatingPanelManager or
 * objects found through ClientObjectManager. World and UI handlers first check InGameState() and
 * drop the message with a warning if it fails. Store replies skip that check and all reach
 * StoreRequestFallback with a StoreCommand. Outgoing requests are serialized and sent with 0 and
 * DeliveryMode.Reliable, while script commands go out as prefixed chat text through SendChat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil.ShardEngineMath;
using UnityEngine;

public partial class ClientModule : ModuleBase
{
	/// <summary>
	/// The store commands the replies below answer, numbered as the StoreCommand the store callback takes.
	/// </summary>
	private enum KIAACFNNFCO
	{
		/// <summary>
		/// Each member copies a StoreCommand value, so casting it back at the call sites gives
		/// exactly that command.
		/// </summary>
		GET_GEM_COSTS = (int)StoreCommand.GET_GEM_COSTS,
		PURCHASE_ITEM = (int)StoreCommand.PURCHASE_ITEM,
		GET_SUBSCRIPTION_COSTS = (int)StoreCommand.GET_SUBSCRIPTION_COSTS
	}

	private void HandleInGameStoreGetSubscriptionCostsResponseMessage (NetworkMessage incomingMessage)
	{
		// The subscription-cost reply arrives as a ClientStringTable, and its ItemName and
		// ItemDetail become the two strings passed to the store callback.
		ClientStringTable getSubscriptionCostsResponseMessage = MessageSerializer.DeserializeData<ClientStringTable> (incomingMessage.Payload.Data);
		
		Debug.Log ("[ClientModule::HandleInGameStoreGetSubscriptionCostsResponseMessage] uuid:" + getSubscriptionCostsResponseMessage.ItemName);
		
		GameObjectSingleton<ApplicationController>.Instance.StoreRequestFallback ((StoreCommand)KIAACFNNFCO.GET_SUBSCRIPTION_COSTS, getSubscriptionCostsResponseMessage.ItemName, getSubscriptionCostsResponseMessage.ItemDetail);
	}


	private void HandleInGameStoreGetGemCostsResponseMessage (NetworkMessage incomingMessage)
	{
		// Code and Message from the gem-cost reply are passed on unchanged.
		GetGemCostsResponse message = MessageSerializer.DeserializeData<GetGemCostsResponse> (incomingMessage.Payload.Data);
		
		Debug.Log ("[ClientModule::HandleInGameStoreGetGemCostsResponseMessage] uuid:" + message.Code);
		
		GameObjectSingleton<ApplicationController>.Instance.StoreRequestFallback ((StoreCommand)KIAACFNNFCO.GET_GEM_COSTS, message.Code, message.Message);
	}


	private void HandleServerEACMessage (NetworkMessage incomingMessage)
	{
		PayloadMessage payload = MessageSerializer.DeserializeData<PayloadMessage>(incomingMessage.Payload.Data);
		
		Debug.Log (string.Format ("[ClientModule::HandleServerEACMessage] length: {0} message: {1}", payload.PayloadLength, Convert.ToString ((object)payload.PayloadBytes)));
		// Logging the real byte count next to the declared PayloadLength shows whether the two
		// differ before both are handed to the anti-cheat runtime.
		Debug.Log (string.Format ("Incoming message length {0}, desired length: {1}", payload.PayloadBytes.Length, payload.PayloadLength));
		EasyAntiCheat.Client.Hydra.Runtime.PushNetworkMessage(payload.PayloadBytes, payload.PayloadLength);
	}


	public void SendRequestContextMenu(ulong objectId)
	{
		// Asks for the options of one entity by sending a KeyBindingEntry for it with IsEnabled
		// set to false.
		MessageSerializer.SerializeAndSendMessage(KeyBindingEntry.ActionPath, new KeyBindingEntry {
			EntityId = objectId,
			IsEnabled = false
		}, 0, DeliveryMode.Reliable);
	}


	/// <summary>
	/// Handles an incoming Html Message, if the html window is not yet open a new
	/// one gets created, otherwise we send the updated html content to the WebBrowserControl
	/// </summary>
	private void HandleOpenHtmlWindowMessage (NetworkMessage incomingMessage)
	{
		// Windows can only be placed once the game state exists, so earlier messages are dropped.
		if (!InGameState()) {
			Debug.LogWarning("OpenHtmlWindowMessage receieved before we have entered the game state");
			return;
		}
		
		ActionEntry OpenHtmlWindowMessage = MessageSerializer.DeserializeData<ActionEntry>(incomingMessage.Payload.Data);

		// If Name or Category is null, the message is ignored and no warning is logged.
		if( OpenHtmlWindowMessage.Name != null && OpenHtmlWindowMessage.Category != null ) {
			// The panel key comes from the name, so "shop" gives "html_shop". A later message with
			// the same name finds this panel and updates it instead of adding a second one.
			var panelName = "html_" + OpenHtmlWindowMessage.Name;
			var windowExists = FloatingPanelManager.Instance.HasPanel( panelName );
			var webControl = (windowExists) ? FloatingPanelManager.Instance.GetPanel (panelName) : FloatingPanelManager.Instance.AddPanel (FloatingPanelManager.Instance.HtmlWindowPrefab, panelName);
			var window = webControl as HtmlWindow;
			// windowExists is passed on so Initialize can tell a new window from new content for
			// an open one.
			window.Initialize(panelName, OpenHtmlWindowMessage.Weight, OpenHtmlWindowMessage.Category, OpenHtmlWindowMessage.Width, OpenHtmlWindowMessage.Height, OpenHtmlWindowMessage.Depth, OpenHtmlWindowMessage.Scale, OpenHtmlWindowMessage.Tooltip, windowExists);
		}
	}


	/// <summary>
	/// Handles an incoming system message.
	/// </summary>
	private void HandleSystemMessage (NetworkMessage incomingMessage)
	{		
		if (!InGameState()) {
			Debug.LogWarning ("SystemMessage receieved before we have entered the game state");
			return;
		}

		ConfigEntry SystemMessage = MessageSerializer.DeserializeData<ConfigEntry>(incomingMessage.Payload.Data);

		// if event, add to chat as it appears in chat window without Client Parsing
		if (SystemMessage.Value == "event") {
			GameObjectSingleton<ApplicationController>.Instance.GameUI.HandleSystemMessageEvent (SystemMessage.Key);
		}

		// if "info", add log
		if (SystemMessage.Value == "info") {
			GameObjectSingleton<ApplicationController>.Instance.GameUI.HandleSystemMessageInfo (SystemMessage.Key);
		}

		// The chat window may not exist yet, so it only receives the message when it is set.
		if (GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow != null) {
			GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.SystemMessage (SystemMessage.Key, SystemMessage.Value);
		}
	}


	/// <summary>
	/// Handles any combat animations being played by the server.
	/// </summary>
	private void HandlePlayAnimationEvent (ActorRemovedMessage animationEvent)
	{
		if (!InGameState()) {
			Debug.LogWarning("PlayAnimationEvent receieved before we have entered the game state");
			return;
		}
		
		// Both lookups use the same ActorId. A mobile takes priority, and a dynamic object only
		// animates when no mobile is found.
		MobileInstance mobile = ClientObjectManager.Instance.GetMobileObjectById (animationEvent.ActorId);
		DynamicObject dyn = ClientObjectManager.Instance.GetDynamicObjectById (animationEvent.ActorId);

		if (mobile != null) {
			// A dead mobile plays no animation, so dead actors are never animated by these events.
			if (!mobile.GetObjectProperty<bool>("IsDead")) {
				mobile.PlayAnimation (animationEvent.Reason);
			}
		}
		else if (dyn) {
			dyn.PlayAnimation (animationEvent.Reason);
		}
	}


	private void HandleLoginSuccessMessage (NetworkMessage incomingMessage)
	{
		// at a login queue
		if (GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.AppState.Login) {
			Debug.Log ("[ClientModule::HandleLoginSuccessMessage]");

			MessageStrings2 loginSuccessMessage = MessageSerializer.DeserializeData<MessageStrings2> (incomingMessage.Payload.Data);
			GameObjectSingleton<ApplicationController>.Instance.OnLoginSuccess (loginSuccessMessage.PrimaryText, loginSuccessMessage.SecondaryText);
		}
		// Attempting to login with an existing character
		else {
			throw new Exception ("[ClientModule::HandleLoginFailedMessage] Not in login state");
		}
	}

	public void SendRequestEquip(ulong objectId, ulong sourceId)
	{
		MessageSerializer.SerializeAndSendMessage(EquipRequest.ActionPath, new EquipRequest {
			EntityId = objectId,
			SourceId = sourceId
		}, 0, DeliveryMode.Reliable);
	}


	public void SendScriptCommand(string command, ulong targetObjectId = 0)
	{
		Debug.Log ("[ClientModule::SendScriptCommand] Sending script command: " + command);

		// A target of 0 means no target. For example, "give" becomes ".x give", and with target 42
		// it becomes ".xo 42 give".
		if (targetObjectId == 0) {
			SendChat(".x " + command);
		} else {
			SendChat(".xo " + targetObjectId.ToString() + " " + command);
		}
	}


	/// <summary>
	/// Handles an incoming chat messages from the server.
	/// </summary>
	private void HandleIncomingChatMessage (NetworkMessage incomingMessage)
	{
		if (!InGameState()) {
			Debug.LogWarning("IncomingChatMessage receieved before we have entered the game state");
			return;
		}

		AccountList lookChangeMessage = MessageSerializer.DeserializeData<AccountList>(incomingMessage.Payload.Data);

		// In each entry, Id names the sender, Value the kind, Key the text and Username the shown
		// name.
		foreach (PlayerAccount messageBlocks in lookChangeMessage.Accounts) {

			// lookup the object that sent the message same as client.  
			DestructibleInstance obj = ClientObjectManager.Instance.GetDestructibleObjectById (messageBlocks.Id);

			// Special case combat messages, so they display as a red message in the text log and a message above the object in the 3D world.
			// The text color is spefied in the message, not in the combat log message style as with other text types.
			if (obj != null && messageBlocks.Value == "combat") {
				obj.OnCombatMessageArrived (messageBlocks.Key);
			}
			else {
				if (obj != null) {
					obj.OnChatArrived (messageBlocks.Key);

					// The as-cast gives null for senders that are not mobiles, so those only show
					// the text above themselves.
					var chattingMobile = (object)obj as MobileInstance;
					// Example: an "event" line from a mobile shows above it and in the chat
					// window. A "discard" line reaches the window only as the bubble, even if
					// interaction is blocked.
					if (chattingMobile != null && (chattingMobile.InteractionBlocked || messageBlocks.Value == "event" || messageBlocks.Value == "record") && messageBlocks.Value != "discard") {
						GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.OnChatArrived (messageBlocks.Username, messageBlocks.Key);
					}
				}
				else {
					// If the sender is not a known object, only "PlayerChat" lines are shown, and
					// only in the chat window.
					if (messageBlocks.Value == "PlayerChat") {
						GameObjectSingleton<ApplicationController>.Instance.GameUI.ChatWindow.OnChatArrived (messageBlocks.Username, messageBlocks.Key);
					}
				}
			}
		}
	}


	private void HandleInGameStorePurchaseItemResponseMessage (NetworkMessage incomingMessage)
	{
		PurchaseItemResponse purchaseItemResponseMessage = MessageSerializer.DeserializeData<PurchaseItemResponse> (incomingMessage.Payload.Data);
		
		Debug.Log ("[ClientModule::HandleInGameStorePurchaseItemResponseMessage] uuid:" + purchaseItemResponseMessage.Code);
		
		GameObjectSingleton<ApplicationController>.Instance.StoreRequestFallback ((StoreCommand)KIAACFNNFCO.PURCHASE_ITEM, purchaseItemResponseMessage.Code, purchaseItemResponseMessage.Message);
	}


	private void HandleContextMenuItemsMessage (NetworkMessage incomingMessage)
	{
		if (!InGameState()) {
			Debug.LogWarning("ContextMenuItemsMessage receieved before we have entered the game state");
			return;
		}

		// The sender keeps the decoded message as its Target. Its UseItem is handed to the panel
		// as the callback, so a chosen option is applied to that same message.
		ScriptCommandSender commandSender = new ScriptCommandSender();
		commandSender.Target = MessageSerializer.DeserializeData<ContextMenuItemsMessage>(incomingMessage.Payload.Data);
		// A null Items list becomes an empty array, so the panel opens with zero options instead
		// of receiving null.
		string[] arrayOfContextMenuOptions = commandSender.Target.Items != null ? commandSender.Target.Items : new string[0];
		Debug.Log("HandleContextMenuItemsMessage " + commandSender.Target.Id + " " + arrayOfContextMenuOptions.Length);
		GameObjectSingleton<ApplicationController>.Instance.GameUI.ContextMenuPanel.Initialize (arrayOfContextMenuOptions, commandSender.UseItem, true, true);
	}


}

/*
 * Handles server replies for login, server selection, the in-game store, world entry and dynamic
 * windows, and builds the client's outgoing requests. Each handler decodes message.Body.Data into
 * a typed record with MessageSerializer.DeserializeData and passes selected fields to the
 * ApplicationController singleton, or to FloatingPanelManager for windows. Each sender fills a
 * request object and sends it with MessageSerializer.SerializeAndSendMessage under that type's
 * route name. Store traffic goes out through DispatchStoreRequest, and the store response handlers
 * report back through StoreRequestFallback under the matching StoreCommand. A dynamic window
 * opened here is given DynamicWindowCallbackFunc, which sends the user's answer back to the
 * server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CoreUtil;
using CoreUtil.ShardEngineMath;

public partial class ClientModule : ModuleBase
{
    /// <summary>
    /// The reply is acted on only while the app is in the Login state. In any other state the body
    /// is not decoded and the game is exited.
    /// </summary>
    private void HandleServerSelectResponseMessage(NetworkMessage message)
    {
        if (GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.AppState.Login)
        {
            var data = MessageSerializer.DeserializeData<ClientStrings2>(message.Body.Data);
            Debug.Log("[ClientModule::ServerSelectResponseMessage] Success: " + data.IsActive + ", Reason: " +
                      data.Label);
            GameObjectSingleton<ApplicationController>.Instance.OnServerSelectResponse(data.IsActive,
                data.Label);
        }
        else
        {
            Debug.Log("[ClientModule::ServerSelectResponseMessage] Not in login state");
            GameObjectSingleton<ApplicationController>.Instance.ExitGame(false, true);
        }
    }

    /// <summary>
    /// Unlike the server-select handler, a login failure outside the Login state throws instead of
    /// exiting. Inside it, ValueText is passed to OnLoginFailed with the fixed tag
    /// "LoginServerLogin".
    /// </summary>
    private void HandleLoginFailedMessage(NetworkMessage message)
    {
        if (GameObjectSingleton<ApplicationController>.Instance.LoginEventHandler == ApplicationController.AppState.Login)
        {
            Debug.Log("[ClientModule::HandleLoginFailedMessage]");
            var data = MessageSerializer.DeserializeData<LoginFailureStrings>(message.Body.Data);
            GameObjectSingleton<ApplicationController>.Instance.OnLoginFailed(data.ValueText, "LoginServerLogin");
        }
        else
        {
            throw new Exception("[ClientModule::HandleLoginFailedMessage] Not in login state");
        }
    }

    /// <summary>
    /// Completes a REDEEM_PROMO_KEY request sent by DispatchStoreRequest by passing RecordName and
    /// RecordDetail to StoreRequestFallback.
    /// </summary>
    private void HandleInGameStoreRedeemPromoKeyResponseMessage(NetworkMessage message)
    {
        var data = MessageSerializer.DeserializeData<RenderStringTable>(message.Body.Data);
        Debug.Log("[ClientModule::HandleInGameStoreFinalizeGemPurchaseResponseMessage] uuid:" + data.RecordName);
        GameObjectSingleton<ApplicationController>.Instance.StoreRequestFallback(StoreCommand.REDEEM_PROMO_KEY,
            data.RecordName, data.RecordDetail);
    }

    /// <summary>
    /// Completes a PURCHASE_GEMS request by passing Code and Message to StoreRequestFallback.
    /// </summary>
    private void HandleInGameStorePurchaseGemsResponseMessage(NetworkMessage message)
    {
        var data = MessageSerializer.DeserializeData<PurchaseGemsResponse>(message.Body.Data);
        Debug.Log("[ClientModule::HandleInGameStorePurchaseGemsResponseMessage] uuid:" + data.Code);
        GameObjectSingleton<ApplicationController>.Instance.StoreRequestFallback(StoreCommand.PURCHASE_GEMS, data.Code,
            data.Message);
    }

    /// <summary>
    /// note defaults to null and is sent as NoteText without change.
    /// </summary>
    public void SendCreateCharacter(string characterName, bool isActive, string note = null)
    {
        Debug.Log("[ClientModule::SendCreateCharacter] characterName: " + characterName);
        MessageSerializer.SerializeAndSendMessage(CreateCharacterMessage.CreateCharacterTypeName, new CreateCharacterMessage()
        {
            LabelText = characterName,
            NoteText = note,
            IsActive = isActive
        });
    }

    /// <summary>
    /// Only the first length bytes of buffer are copied into the payload. For example, a 1024-byte
    /// buffer with length 300 sends a 300-byte array.
    /// </summary>
    public void SendOutboundEACMessage(byte[] buffer, int length)
    {
        Debug.Log("Client: Sending EAC runtime response to server");
        MessageSerializer.SerializeAndSendMessage(PayloadBlock.EacMessageTypeName,
            new PayloadBlock()
            {
                Bytes = buffer.Take(length).ToArray(),
                Length = length
            });
    }

    /// <summary>
    /// The update is dropped when no ServerListUpdateCallback is registered. The logged count is 0
    /// when Entries is null.
    /// </summary>
    private void HandleServerListUpdate(NetworkMessage message)
    {
        var data = MessageSerializer.DeserializeData<SettingsEntryList>(message.Body.Data);
        Debug.Log("[ClientModule::HandleServerListUpdate] Received update: " +
                  (data.Entries != null ? data.Entries.Length : 0));
        if (GameObjectSingleton<ApplicationController>.Instance.ServerListUpdateCallback != null)
        {
            // Starting from an empty list means the callback gets an empty list, not null, when
            // the message has no entries.
            List<ApplicationController.ServerEntry> servers =
                new List<ApplicationController.ServerEntry>();
            if (data.Entries != null)
            {
                // Each entry maps field for field into a ServerEntry. The pairing is fixed here,
                // so a change to either record must be mirrored in this mapping.
                servers = data.Entries.Select(entry =>
                    new ApplicationController.ServerEntry
                    {
                        Name = entry.EntryId,
                        Address = entry.EntryName,
                        Region = entry.EntryPath,
                        Motd = entry.EntryGroup,
                        IsOnline = entry.IsEnabled,
                        Version = entry.EntryTag,
                        PlayerCount = entry.Priority,
                        MaxPlayers = entry.Weight,
                        IsFull = entry.IsHidden
                    }).ToList();
            }

            GameObjectSingleton<ApplicationController>.Instance.ServerListUpdateCallback(servers);
        }
    }

    /// <summary>
    /// Completes a FINALIZE_SUBSCRIPTION_PURCHASE request by passing TicketName and TicketDetail to
    /// StoreRequestFallback.
    /// </summary>
    private void HandleInGameStoreFinalizeSubscriptionPurchaseResponseMessage(NetworkMessage message)
    {
        var data = MessageSerializer.DeserializeData<UiStringTable>(message.Body.Data);
        Debug.Log("[ClientModule::HandleInGameStoreFinalizeSubscriptionPurchaseResponseMessage] uuid:" +
                  data.TicketName);
        GameObjectSingleton<ApplicationController>.Instance.StoreRequestFallback(StoreCommand.FINALIZE_SUBSCRIPTION_PURCHASE,
            data.TicketName, data.TicketDetail);
    }

    private void HandleWorldStateMessage(NetworkMessage message)
    {
        Debug.Log(DateTime.UtcNow.ToString("MM/dd HH:mm:ss tt") + " [ClientModule::HandleWorldStateMessage]");
        var data = MessageSerializer.DeserializeData<ActionDefinition>(message.Body.Data);
        // CharacterClass and IsPaused are assigned before StartGame, so both are already set when
        // StartGame runs.
        GameObjectSingleton<ApplicationController>.Instance.CharacterClass = data.Description;
        GameObjectSingleton<ApplicationController>.Instance.IsPaused = data.IsEnabled;
        // A null Targets is passed on as null. Otherwise the Select is lazy, so each
        // SceneRecord.CreateFromServerData conversion runs only when StartGame enumerates the
        // sequence.
        GameObjectSingleton<ApplicationController>.Instance.StartGame(data.Name,
            data.Targets?.Select(SceneRecord.CreateFromServerData),
            data.Tooltip, data.IconPath);
    }

    /// <summary>
    /// Passed to DynamicWindow.Initialize and called with the window's answer. A null or empty
    /// values array is sent as null Entries rather than an empty array.
    /// </summary>
    private void DynamicWindowCallbackFunc(ulong windowId, string windowName, string response, KeyValuePair<string, string>[] values)
    {
        MessageSerializer.SerializeAndSendMessage(ItemSectionData.MessageRoute, new ItemSectionData()
        {
            SectionId = windowId,
            SectionName = windowName,
            SectionDescription = response,
            Entries = values != null && values.Length > 0
                ? values.Select(pair => new StringPair
                    {
                        Key = pair.Key, Value = pair.Value
                    })
                    .ToArray()
                : null
        });
    }

    /// <summary>
    /// The meaning of args depends on command. The casts are unboxing conversions, so each element
    /// must hold the exact boxed type. For example, GET_ITEMS_FOR_SECTION needs a boxed byte in
    /// args[0], and a boxed int there throws InvalidCastException. A command with no case sends
    /// nothing.
    /// </summary>
    public void DispatchStoreRequest(StoreCommand command, string requestId, object[] args)
    {
        Debug.Log("[ClientModule::DispatchStoreRequest] " + command + " " + requestId);
        switch (command)
        {
            case StoreCommand.GET_USER_DATA:
                MessageSerializer.SerializeAndSendMessage(ShaderAndUiStrings.RemoteCallName,
                    new ShaderAndUiStrings {Value = requestId});
                break;
            case StoreCommand.GET_GEM_COSTS:
                MessageSerializer.SerializeAndSendMessage(GemPurchaseStrings.RemoteCallName,
                    new GemPurchaseStrings {Text = requestId});
                break;
            case StoreCommand.GET_SECTIONS:
                MessageSerializer.SerializeAndSendMessage(GetSectionsRequest.MessageRoute,
                    new GetSectionsRequest {StoreKey = requestId});
                break;
            case StoreCommand.GET_ITEMS_FOR_SECTION:
                // Only the first page is ever requested.
                var page = (byte) 1;
                MessageSerializer.SerializeAndSendMessage(GetItemsForSectionRequest.MessageRoute, new GetItemsForSectionRequest()
                    {StoreKey = requestId, SectionIndex = (byte) args[0], Page = page});
                break;
            case StoreCommand.PURCHASE_GEMS:
                // Currency is always sent as null.
                string currency = null;
                MessageSerializer.SerializeAndSendMessage(GemPurchaseRequest.RemoteCallName,
                    new GemPurchaseRequest()
                        {RequestId = requestId, GemAmount = (int) args[0], Currency = currency});
                break;
            case StoreCommand.PURCHASE_ITEM:
                // args[1] must be a boxed int. Narrowing it to byte in the default unchecked
                // context wraps values above 255, so 300 is sent as 44.
                var quantity = (int) args[1];
                MessageSerializer.SerializeAndSendMessage(ItemPurchaseRequest.RemoteCallName, new ItemPurchaseRequest()
                {
                    ItemId = requestId,
                    ItemName = (string) args[0],
                    Quantity = (byte) quantity
                });
                break;
            // args[0] must be a boxed ulong. The receipt is read from
            // SteamModule.Instance.AuthTicket when the request is sent.
            case StoreCommand.FINALIZE_GEM_PURCHASE:
                MessageSerializer.SerializeAndSendMessage(GemPurchaseFinalizeRequest.RemoteCallName, new GemPurchaseFinalizeRequest()
                {
                    RequestId = requestId,
                    TransactionId = (ulong) args[0],
                    Receipt = SteamModule.Instance.AuthTicket
                });
                break;
            case StoreCommand.GET_SUBSCRIPTION_COSTS:
                MessageSerializer.SerializeAndSendMessage(UiStringTable2.SubCostsTypeName,
                    new UiStringTable2 {Name = requestId});
                break;
            case StoreCommand.PURCHASE_SUBSCRIPTION:
                // Payload is always sent as null.
                string payload = null;
                MessageSerializer.SerializeAndSendMessage(VersionInfoMessage.PurchaseSubTypeName,
                    new VersionInfoMessage()
                        {Label = requestId, Number = (int) args[0], Payload = payload});
                break;
            case StoreCommand.FINALIZE_SUBSCRIPTION_PURCHASE:
                // Works like FINALIZE_GEM_PURCHASE: args[0] must be a boxed ulong, and the current
                // AuthTicket is sent in Path.
                MessageSerializer.SerializeAndSendMessage(AssetRecord.FinalizeSubPurchaseName,
                    new AssetRecord()
                    {
                        Label = requestId,
                        Hash = (ulong) args[0],
                        Path = SteamModule.Instance.AuthTicket
                    });
                break;
            case StoreCommand.REDEEM_PROMO_KEY:
                // args[0] must be a string; it is sent as Argument.
                MessageSerializer.SerializeAndSendMessage(ResourceKeys.RedeemPromoKeyName, new ResourceKeys()
                {
                    Name = requestId,
                    Argument = (string) args[0]
                });
                break;
        }
    }

    /// <summary>
    /// When position is null, Vec3.Zero is sent with IsHeld false. When a position is given, IsHeld
    /// is true, and the conversion depends on targetId: 0 uses ConvertToServerPos, any other value
    /// uses CreateFromVector3.
    /// </summary>
    public void SendRequestDrop(ulong entityId, Vector3? position, ulong targetId,
        bool forced = false)
    {
        bool hasPosition = false;
        Vec3 serverPos = Vec3.Zero;
        if (position != null)
        {
            var worldPos = position.Value;
            if (targetId == 0)
            {
                serverPos = PositionConverter.ConvertToServerPos(worldPos);
            }
            else
            {
                serverPos = PositionConverter.CreateFromVector3(worldPos);
            }

            hasPosition = true;
        }

        MessageSerializer.SerializeAndSendMessage(DropRequest.ActionPath, new DropRequest
        {
            EntityId = entityId,
            Position = serverPos,
            TargetId = targetId,
            IsHeld = hasPosition,
            IsForced = forced
        });
    }

    private void HandleOpenDynamicWindowMessage(NetworkMessage message)
    {
        // Messages that arrive before the game state are logged and dropped, so no window is
        // created.
        if (!InGameState())
        {
            Debug.LogWarning("OpenDynamicWindowMessage receieved before we have entered the game state");
            return;
        }

        var data = MessageSerializer.DeserializeData<OpenWindowMessage>(message.Body.Data);
        // A window is built only when the node has at least one child. Otherwise the message is
        // ignored without a log.
        if (data.Node != null && data.Node.Children != null &&
            data.Node.Children.Length > 0)
        {
            string windowTitle = data.Title;
            // Queried before AddPanel, so it reflects whether a position was stored before this
            // panel was added.
            bool hasPosition =
                FloatingPanelManager.Instance.HasPanelPosition(windowTitle);
            // The panel created from DynamicWindowPrefab must be a DynamicWindow. Otherwise the
            // cast yields null and Initialize throws.
            DynamicWindow window =
                FloatingPanelManager.Instance.AddPanel(FloatingPanelManager.Instance.DynamicWindowPrefab,
                    windowTitle) as DynamicWindow;
            window.Initialize(DynamicWindowCallbackFunc, data.WindowId, data.Title,
                data.Node, hasPosition);
            // Depths are refreshed after initialization so the new window takes its place in the
            // panel order.
            FloatingPanelManager.Instance.UpdatePanelDepths();
        }
    }

    /// <summary>
    /// Sends the chosen context-menu entry back to the server, tagged with the requestId of the
    /// menu it answers.
    /// </summary>
    public void SendCustomContextMenuResponse(ulong requestId, string displayName, string description)
    {
        MessageSerializer.SerializeAndSendMessage(ContextMenuResponse.ActionPath,
            new ContextMenuResponse()
            {
                RequestId = requestId,
                DisplayName = displayName,
                Description = description
            });
    }
}

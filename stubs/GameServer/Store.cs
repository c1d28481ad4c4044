// Stand-in game server (not the game's real server): in-game store requests, each answered for its request id with nothing owned and nothing paid.
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace GameServer
{
    internal static class Store
    {
        private const string Totals = "{\"status\":\"success\",\"userData\":{\"gemTotal\":0,\"loyaltyTotal\":0}}";
        private const string Empty = "{\"status\":\"success\",\"items\":[]}";
        private const string Unpaid = "{\"status\":\"error\",\"message\":\"unpaid\"}";

        // Request route -> (reply route, the request id read from the request, the reply built from id and text, the text).
        private static readonly Dictionary<string, (string Reply, Func<byte[], string> Id, Func<string, string, object> Make, string Text)> Requests =
            new Dictionary<string, (string, Func<byte[], string>, Func<string, string, object>, string)>
        {
            [ShaderAndUiStrings.RemoteCallName] = (GetUserDataResponse.MessageName, b => Read<ShaderAndUiStrings>(b).Value, (id, m) => new GetUserDataResponse { Code = id, Message = m }, Totals),
            [GemPurchaseStrings.RemoteCallName] = (GetGemCostsResponse.MessageName, b => Read<GemPurchaseStrings>(b).Text, (id, m) => new GetGemCostsResponse { Code = id, Message = m }, Empty),
            [GetSectionsRequest.MessageRoute] = (PatchEntry.MessageName, b => Read<GetSectionsRequest>(b).StoreKey, (id, m) => new PatchEntry { PatchName = id, FileName = m }, Empty),
            [GetItemsForSectionRequest.MessageRoute] = (GetItemsForSectionResponse.MessageName, b => Read<GetItemsForSectionRequest>(b).StoreKey, (id, m) => new GetItemsForSectionResponse { Code = id, Message = m }, Empty),
            [GemPurchaseRequest.RemoteCallName] = (PurchaseGemsResponse.MessageName, b => Read<GemPurchaseRequest>(b).RequestId, (id, m) => new PurchaseGemsResponse { Code = id, Message = m }, Unpaid),
            [ItemPurchaseRequest.RemoteCallName] = (PurchaseItemResponse.MessageName, b => Read<ItemPurchaseRequest>(b).ItemId, (id, m) => new PurchaseItemResponse { Code = id, Message = m }, Unpaid),
            [GemPurchaseFinalizeRequest.RemoteCallName] = (FinalizeGemPurchaseResponse.MessageName, b => Read<GemPurchaseFinalizeRequest>(b).RequestId, (id, m) => new FinalizeGemPurchaseResponse { Code = id, Message = m }, Unpaid),
            [UiStringTable2.SubCostsTypeName] = (ClientStringTable.GetSubCostsResponseType, b => Read<UiStringTable2>(b).Name, (id, m) => new ClientStringTable { ItemName = id, ItemDetail = m }, Empty),
            [VersionInfoMessage.PurchaseSubTypeName] = (GameStringTable.PurchaseSubResponseType, b => Read<VersionInfoMessage>(b).Label, (id, m) => new GameStringTable { EntryName = id, EntryDetail = m }, Unpaid),
            [AssetRecord.FinalizeSubPurchaseName] = (UiStringTable.FinalizeSubPurchaseResponseType, b => Read<AssetRecord>(b).Label, (id, m) => new UiStringTable { TicketName = id, TicketDetail = m }, Unpaid),
            [ResourceKeys.RedeemPromoKeyName] = (RenderStringTable.RedeemPromoKeyResponseType, b => Read<ResourceKeys>(b).Name, (id, m) => new RenderStringTable { RecordName = id, RecordDetail = m }, Unpaid)
        };

        // False when the route is not a store request.
        public static bool Answer(string route, byte[] body, Action<string, object> send)
        {
            if (!Requests.TryGetValue(route, out var request))
            {
                return false;
            }
            send(request.Reply, request.Make(request.Id(body), request.Text));
            return true;
        }

        private static T Read<T>(byte[] body)
        {
            using (MemoryStream data = new MemoryStream(body))
            {
                return Serializer.Deserialize<T>(data);
            }
        }
    }
}

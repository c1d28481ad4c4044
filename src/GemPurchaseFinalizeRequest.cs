/*
 * Protobuf message carrying a request id, transaction id and receipt, sent under the remote call
 * name.
 */
using ProtoBuf;

[ProtoContract]
internal class GemPurchaseFinalizeRequest
{
	[ProtoMember(1)]
	public string RequestId;

	[ProtoMember(2)]
	public ulong TransactionId;

	[ProtoMember(3)]
	public string Receipt;

	public static string RemoteCallName => "Gameplay.IGSFinalizeGemPurchase";
}

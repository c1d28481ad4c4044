/*
 * Protobuf message with request id, gem amount and currency, sent under RemoteCallName.
 */
using ProtoBuf;

[ProtoContract]
internal class GemPurchaseRequest
{
	[ProtoMember(1)]
	public string RequestId;

	[ProtoMember(2)]
	public int GemAmount;

	[ProtoMember(3)]
	public string Currency;

	public static string RemoteCallName => "Gameplay.IGSPurchaseGems";
}

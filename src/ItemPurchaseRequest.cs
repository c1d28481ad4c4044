/*
 * Protobuf message for an item id, name and quantity; byte Quantity caps at 255.
 */
using ProtoBuf;

[ProtoContract]
internal class ItemPurchaseRequest
{
	[ProtoMember(1)]
	public string ItemId;

	[ProtoMember(2)]
	public string ItemName;

	[ProtoMember(3)]
	public byte Quantity;

	public static string RemoteCallName => "Gameplay.IGSPurchaseItem";
}

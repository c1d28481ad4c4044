/*
 * Protobuf contract of two strings, tagged 1 and 2, paired with a message type name.
 */
using ProtoBuf;

[ProtoContract]
internal class GameStringTable
{
	[ProtoMember(1)]
	public string EntryName;

	[ProtoMember(2)]
	public string EntryDetail;

	/// <summary>
	/// Static and without a ProtoMember tag, so it is never serialized and only names the message
	/// type.
	/// </summary>
	public static string PurchaseSubResponseType => "Client.IGSPurchaseSubResponse";
}

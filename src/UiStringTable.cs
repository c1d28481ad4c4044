/*
 * Protobuf contract of two strings, tagged 1 and 2, plus a fixed message type name that is not
 * serialized.
 */
using ProtoBuf;

[ProtoContract]
internal class UiStringTable
{
	[ProtoMember(1)]
	public string TicketName;

	[ProtoMember(2)]
	public string TicketDetail;

	public static string FinalizeSubPurchaseResponseType => "Client.IGSFinalizeSubPurchaseResponse";
}

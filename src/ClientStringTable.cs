/*
 * Protobuf contract of two strings, tagged 1 and 2, plus a fixed message type name.
 */
using ProtoBuf;

[ProtoContract]
internal class ClientStringTable
{
	[ProtoMember(1)]
	public string ItemName;

	[ProtoMember(2)]
	public string ItemDetail;

	public static string GetSubCostsResponseType => "Client.IGSGetSubCostsResponse";
}

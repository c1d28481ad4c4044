/*
 * Protobuf contract of two strings, tagged 1 and 2, paired with a fixed message type name.
 */
using ProtoBuf;

[ProtoContract]
internal class RenderStringTable
{
	[ProtoMember(1)]
	public string RecordName;

	[ProtoMember(2)]
	public string RecordDetail;

	public static string RedeemPromoKeyResponseType => "Client.IGSRedeemPromoKeyResponse";
}

/*
 * Protobuf-net contract with a label, an integer and a payload string under tags 1 to 3.
 */
using ProtoBuf;

[ProtoContract]
internal class VersionInfoMessage
{
	[ProtoMember(1)]
	public string Label;

	[ProtoMember(2)]
	public int Number;

	[ProtoMember(3)]
	public string Payload;

	public static string PurchaseSubTypeName => "Gameplay.IGSPurchaseSub";
}

/*
 * Protobuf-net contract with two strings, a name and an argument, under tags 1 and 2.
 */
using ProtoBuf;

[ProtoContract]
internal class ResourceKeys
{
	[ProtoMember(1)]
	public string Name;

	[ProtoMember(2)]
	public string Argument;

	public static string RedeemPromoKeyName => "Gameplay.IGSRedeemPromoKey";
}

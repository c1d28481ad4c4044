/*
 * Protobuf message with title and detail strings under tags 1 and 2, identified by a static
 * type-name string.
 */
using ProtoBuf;

[ProtoContract]
internal class RegionLoginError
{
	[ProtoMember(1)]
	public string Title;

	[ProtoMember(2)]
	public string Detail;

	public static string MessageTypeName => "Client.RegionLoginFailed";
}

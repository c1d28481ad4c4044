/*
 * Protobuf message with a single integer in field 1, identified by a static type-name string.
 */
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class ClientStrings
{
	[ProtoMember(1)]
	public int Id;

	public static string MessageTypeName => "SharedClient.SelectCharacter";
}

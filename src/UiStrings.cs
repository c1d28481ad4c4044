/*
 * Protobuf contract with no serialized fields, so it encodes as an empty message and only its
 * static type-name string tells it apart.
 */
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class UiStrings
{
	public static string MessageTypeName => "Client.PingMessage";
}

/*
 * Protobuf contract carrying a byte array and a separate integer length, plus a message type name.
 */
using ProtoBuf;

[ProtoContract]
internal class PayloadMessage
{
	[ProtoMember(1)]
	public byte[] PayloadBytes;

	[ProtoMember(2)]
	public int PayloadLength;

	public static string ServerEacMessageType => "Client.ServerEACMessage";
}

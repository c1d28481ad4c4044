/*
 * Protobuf message with one string under tag 1, identified by a static type-name string.
 */
using ProtoBuf;

[ProtoContract]
internal class LoginWaitMessage
{
	[ProtoMember(1)]
	public string Reason;

	public static string MessageTypeName => "Client.LoginWait";
}

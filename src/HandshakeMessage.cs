/*
 * Protobuf message that carries one string payload as field 1 under its own fixed command name.
 */
using ProtoBuf;

[ProtoContract]
internal class HandshakeMessage
{
	public static string HandshakeCommandName
	{
		get
		{
			return "Login.LoginHandshakeSteam";
		}
	}

	[ProtoMember(1)]
	public string Payload;
}

/*
 * Protobuf message that holds one string payload as field 1, paired with a fixed command name.
 */
using ProtoBuf;

[ProtoContract]
internal class ServerSelectedMessage
{
	public static string ServerSelectedCommandName
	{
		get
		{
			return "Login.ServerSelected";
		}
	}

	[ProtoMember(1)]
	public string Payload;
}

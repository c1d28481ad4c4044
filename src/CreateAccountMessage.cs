/*
 * Protobuf message that carries one string payload as field 1 under a fixed command name.
 */
using ProtoBuf;

[ProtoContract]
internal class CreateAccountMessage
{
	public static string CreateAccountCommandName
	{
		get
		{
			return "Login.LoginCreateAccountForSteamID";
		}
	}

	[ProtoMember(1)]
	public string Payload;
}

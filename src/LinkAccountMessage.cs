/*
 * Protobuf message of three strings with wire tags 1 to 3, sent under a fixed command name.
 */
using ProtoBuf;

[ProtoContract]
internal class LinkAccountMessage
{
	public static string LinkAccountCommandName
	{
		get
		{
			return "Login.LoginLinkAccountToSteamID";
		}
	}

	[ProtoMember(1)]
	public string FirstText;

	[ProtoMember(2)]
	public string SecondText;

	[ProtoMember(3)]
	public string ThirdText;
}

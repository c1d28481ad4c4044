/*
 * Protobuf contract carrying an array of player accounts in field 1, plus a fixed name string.
 */
using ProtoBuf;
[ProtoContract()]
class AccountList
{
	public static string IncomingChatMessageName
	{
		get
		{
			return "Client.IncomingChatMessage";
		}
	}
    [ProtoMember(1)]
    public PlayerAccount[] Accounts;
}

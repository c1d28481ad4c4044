/*
 * Protobuf contract wrapping an array of settings entries, any of which may deserialize as
 * ExtendedSettingsEntry.
 */
using ProtoBuf;

[ProtoContract]
internal class SettingsEntryList
{
	[ProtoMember(1)]
	public SettingsEntry[] Entries;

	public static string ServerListMessageType => "ClientLogin.ServerListMessage";
}

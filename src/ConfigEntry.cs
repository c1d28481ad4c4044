/*
 * Protobuf key/value string pair in fields 1 and 2, plus a fixed name string.
 */
using ProtoBuf;
[ProtoContract()]
class ConfigEntry
{
    [ProtoMember(1)]
    public string Key;
    [ProtoMember(2)]
    public string Value;

	public static string SystemMessageName
	{
		get
		{
			return "Client.SystemMessage";
		}
	}
}

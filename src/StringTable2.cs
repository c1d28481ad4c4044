/*
 * Protobuf wrapper holding an array of ActorMessage items in field 1, plus a fixed name string.
 */
using ProtoBuf;
[ProtoContract()]
class StringTable2
{
    [ProtoMember(1)]
    public ActorMessage[] Items;

	public static string ObjectEventName
	{
		get
		{
			return "Client.ObjectEvent";
		}
	}
}

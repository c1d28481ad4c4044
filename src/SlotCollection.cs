/*
 * Protobuf wrapper holding an array of ItemSlot entries in field 1, plus a fixed name string.
 */
using ProtoBuf;
[ProtoContract()]
class SlotCollection
{
    [ProtoMember(1)]
    public ItemSlot[] Slots;

	public static string PermanentObjectStateUpdateName
	{
		get
		{
			return "Client.PermanentObjectStateUpdate";
		}
	}
}

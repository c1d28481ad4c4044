/*
 * Protobuf slot entry with a uint id and a byte count, so the count ranges 0 to 255.
 */
using ProtoBuf;
[ProtoContract()]
class ItemSlot
{
    [ProtoMember(1)]
    public uint Id;
    [ProtoMember(2)]
    public byte Count;
}

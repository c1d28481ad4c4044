/*
 * Extends ActorMessage with a label and two float coordinates, serialized as fields 1 to 3.
 */
using ProtoBuf;
[ProtoContract()]
class PositionRecord : ActorMessage
{
    [ProtoMember(1)]
    public string Label;
    [ProtoMember(2)]
    public float X;
    [ProtoMember(3)]
    public float Y;
}

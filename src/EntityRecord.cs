/*
 * Protobuf record of one entity with two unsigned ids, a position vector, a name and an unsigned
 * level under tags 1 to 5. The tags fix the wire layout, so renumbering them breaks decoding of
 * data already encoded.
 */
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class EntityRecord
{
	[ProtoMember(1)]
	public uint EntityId;

	[ProtoMember(2)]
	public uint OwnerId;

	[ProtoMember(3)]
	public ShardEngineMath.Vec3 Position;

	[ProtoMember(4)]
	public string Name;

	[ProtoMember(5)]
	public uint Level;
}

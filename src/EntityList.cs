/*
 * Protobuf wrapper whose only field, tag 1, is an array of entity records.
 */
using ProtoBuf;

[ProtoContract]
internal class EntityList
{
	[ProtoMember(1)]
	public EntityRecord[] Entities;
}

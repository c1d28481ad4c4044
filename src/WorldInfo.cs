/*
 * Protobuf entry for one world with name and address strings and a nested entity list, under tags
 * 1 to 3.
 */
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class WorldInfo
{
	[ProtoMember(1)]
	public string WorldName;

	[ProtoMember(2)]
	public string WorldAddress;

	[ProtoMember(3)]
	public EntityList EntityList;
}

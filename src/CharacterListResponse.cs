/*
 * Protobuf message holding world entries, a default world string, key/value settings and one flags
 * byte, identified by a static type-name string.
 */
using System;
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class CharacterListResponse
{
	[ProtoMember(1)]
	public WorldInfo[] Worlds;

	[ProtoMember(2)]
	public string DefaultWorld;

	[ProtoMember(3)]
	public NamedValue[] Settings;

	[ProtoMember(4)]
	public byte Flags;

	public static string MessageTypeName => "Client.CharacterList";
}

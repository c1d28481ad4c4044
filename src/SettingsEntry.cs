/*
 * Protobuf base contract for a settings entry with nine tagged fields, where the
 * ExtendedSettingsEntry subtype is serialized through tag 1.
 */
using ProtoBuf;

[ProtoContract]
[ProtoInclude(1, typeof(ExtendedSettingsEntry))]
internal class SettingsEntry
{
	[ProtoMember(2)]
	public string EntryId;

	[ProtoMember(3)]
	public string EntryName;

	[ProtoMember(4)]
	public string EntryPath;

	[ProtoMember(5)]
	public bool IsEnabled;

	[ProtoMember(6)]
	public string EntryTag;

	[ProtoMember(7)]
	public string EntryGroup;

	[ProtoMember(8)]
	public int Priority;

	[ProtoMember(9)]
	public int Weight;

	[ProtoMember(10)]
	public bool IsHidden;
}

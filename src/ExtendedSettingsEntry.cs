/*
 * Protobuf subtype of SettingsEntry that adds five fields, tagged 11 to 15, on top of the base
 * entry's fields.
 */
using ProtoBuf;

[ProtoContract]
internal class ExtendedSettingsEntry : SettingsEntry
{
	[ProtoMember(11)]
	public bool IsLocked;

	[ProtoMember(12)]
	public bool IsDefault;

	[ProtoMember(13)]
	public string OverrideValue;

	[ProtoMember(14)]
	public float Scale;

	[ProtoMember(15)]
	public string ExtraValue;
}

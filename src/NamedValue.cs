/*
 * Protobuf key/value pair of two strings under tags 1 and 2, used for the settings array in
 * CharacterListResponse.
 */
using CoreUtil;
using ProtoBuf;

[ProtoContract]
internal class NamedValue
{
	[ProtoMember(1)]
	public string Key;

	[ProtoMember(2)]
	public string Value;
}

/*
 * Protobuf message with a label string, an active flag and a note string, plus a fixed type-name
 * string.
 */
using System.IO.Compression;
using ProtoBuf;

[ProtoContract]
internal class CreateCharacterMessage
{
	public static string CreateCharacterTypeName
	{
		get
		{
			return "SharedClient.CreateCharacter";
		}
	}

	[ProtoMember(1)]
	public string LabelText;

	[ProtoMember(2)]
	public bool IsActive;

	[ProtoMember(3)]
	public string NoteText;
}

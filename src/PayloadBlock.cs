/*
 * Protobuf-net contract pairing a byte array with a separately serialized integer length.
 */
using ProtoBuf;

[ProtoContract]
internal class PayloadBlock
{
	[ProtoMember(1)]
	public byte[] Bytes;

	[ProtoMember(2)]
	public int Length;

	public static string EacMessageTypeName => "Gameplay.EACMessage";
}

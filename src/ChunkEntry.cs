/// <summary>
/// Holds one chunk's offset, length, payload and checksum, and prints them as a fixed-width line
/// with the payload in lowercase hex.
/// </summary>
public class ChunkEntry
{
	public long Offset;
	public short Length;
	public byte[] Payload;
	public uint Checksum;

	public override string ToString()
	{
		return string.Format("{0,6}:{1,6} |{2,20}| {3}",
			Offset,
			Length,
			Checksum,
			System.BitConverter.ToString(Payload).ToLowerInvariant().Replace("-", ""));
	}
}

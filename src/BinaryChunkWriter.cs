using System.IO;

internal class BinaryChunkWriter : IMetadataWriter
{
	private readonly BinaryWriter writer;

	public BinaryChunkWriter(Stream stream) : base()
	{
		this.writer = new BinaryWriter(stream);
	}

	public void WriteChunk(ChunkEntry entry)
	{
		// Length, rolling checksum and hash go out in this fixed order, so a reader must read them
		// back in it.
		this.writer.Write(entry.Length);
		this.writer.Write(entry.Checksum);
		this.writer.Write(entry.Payload);
	}

	public void WriteMetadata(IHashAlgorithm hashAlgorithm, IChecksumAlgorithm checksumAlgorithm, byte[] hash)
	{
		this.writer.Write(RecordTags.SignatureBytes);
		this.writer.Write((byte)1);
		// BinaryWriter writes each string with a length prefix before its encoded bytes.
		this.writer.Write(hashAlgorithm.AlgorithmName);
		this.writer.Write(checksumAlgorithm.Label);
		this.writer.Write(RecordTags.TerminatorBytes);
	}
}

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
		// Tag, offset and length go out in this fixed order, so a reader must read them back in
		// it.
		this.writer.Write(entry.Tag);
		this.writer.Write(entry.Offset);
		this.writer.Write(entry.Length);
	}

	public void WriteMetadata(IHashAlgorithm hashAlgorithm, IChecksumAlgorithm checksumAlgorithm, byte[] hash)
	{
		this.writer.Write(RecordTags.MetadataStart);
		this.writer.Write((byte)1);
		// BinaryWriter writes each string with a length prefix before its encoded bytes.
		this.writer.Write(hashAlgorithm.AlgorithmName);
		this.writer.Write(checksumAlgorithm.Label);
		this.writer.Write(RecordTags.MetadataEnd);
	}
}

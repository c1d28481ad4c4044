/// <summary>
/// Writes a delta patch to a stream through one BinaryWriter: a header with a version byte, the
/// hash algorithm name and a length-prefixed expected hash, then copy commands holding two longs or
/// data commands holding a length and raw source bytes.
/// </summary>
internal class PatchWriter : IPatchWriter
{
	private readonly System.IO.BinaryWriter writer;

	public void WriteMetadata(IHashAlgorithm hashAlgorithm, byte[] expectedNewFileHash)
	{
		writer.Write(RecordTags.DeltaHeaderBytes);
		writer.Write((byte)1);
		writer.Write(hashAlgorithm.AlgorithmName);
		writer.Write(expectedNewFileHash.Length);
		writer.Write(expectedNewFileHash);
		writer.Write(RecordTags.TerminatorBytes);
	}
	
	public void WriteDataCommand(System.IO.Stream source, long offset, long length)
	{
		writer.Write((byte)128);
		writer.Write(length);
		long originalPosition = source.Position;
		try {
			source.Seek(offset, System.IO.SeekOrigin.Begin);
			byte[] buffer = new byte[System.Math.Min((int) length, 1048576)];
			int read;
			// Each read asks only for the bytes still missing from length, so copying stops after
			// length bytes or when the source ends.
			long soFar = 0; while ((read = source.Read(buffer, 0, (int) System.Math.Min(length - soFar, buffer.Length))) > 0) { soFar += read; writer.Write(buffer, 0, read); }
		} finally {
			// Puts the caller's stream position back, even when reading throws.
			source.Seek(originalPosition, System.IO.SeekOrigin.Begin);
		}
	}

	public PatchWriter(System.IO.Stream stream)
	{
		writer = new System.IO.BinaryWriter(stream);
	}
	
	public void Finish() { }
	
	public void WriteCopyCommand(LongPair range)
	{
		writer.Write((byte)96);
		writer.Write(range.First);
		writer.Write(range.Second);
	}
}

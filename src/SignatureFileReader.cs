/*
 * Reads a binary signature file into a ChunkContainer. It checks a header tag, a format version
 * byte of 1, two algorithm names and a terminator tag, then builds the container from those named
 * algorithms and reads fixed-size chunk records. The reader opened in the constructor is disposed
 * at the end of ReadSignature, so each instance can read only once.
 */
using System.IO;

public class SignatureFileReader : ISignatureReader
{
	private readonly IProgressReporter progressReporter;

	private readonly BinaryReader reader;

	public SignatureFileReader(string signatureFilePath, IProgressReporter progressReporter)
	{
		this.progressReporter = progressReporter;

		reader = new BinaryReader(new FileStream(signatureFilePath, FileMode.Open, FileAccess.Read));
	}

	public ChunkContainer ReadSignature()
	{
		try
		{
		Progress();
		byte[] header = reader.ReadBytes(RecordTags.SignatureBytes.Length);

		if (!ByteArrayComparer.CompareArray(RecordTags.SignatureBytes, header)) throw new ValidationException("The signature file appears to be corrupt.");

		if (reader.ReadByte() != 1) throw new ValidationException("The signature file uses a newer file format than this program can handle.");

		string hashAlgorithmName = reader.ReadString();
		string rollingChecksumAlgorithmName = reader.ReadString();

		byte[] endOfMeta = reader.ReadBytes(RecordTags.TerminatorBytes.Length);

		if (!ByteArrayComparer.CompareArray(RecordTags.TerminatorBytes, endOfMeta)) throw new ValidationException("The signature file appears to be corrupt.");

		Progress();
		IHashAlgorithm hashAlgorithm = FormatFactory.HashAlgorithms.Create(hashAlgorithmName);
		ChunkContainer signature = new ChunkContainer(hashAlgorithm, FormatFactory.RollingChecksumAlgorithms.Create(rollingChecksumAlgorithmName));

		int hashLength = hashAlgorithm.HashSize;

		long start = 0L;
		long end = reader.BaseStream.Length;
		long remaining = end - reader.BaseStream.Position;
		// Each record holds an Int16 length (2 bytes), a UInt32 checksum (4 bytes), then the hash;
		// for example, a 20-byte hash gives 26-byte records.
		int expectedRecordSize = 6 + hashLength;

		// Leftover bytes after whole records mean a truncated chunk.
		if (remaining % expectedRecordSize != 0L)
		{
			throw new ValidationException("The signature file appears to be corrupt; at least one chunk has data missing.");
		}

		while (reader.BaseStream.Position < end - 1L)
		{
			short length = reader.ReadInt16();
			uint checksum = reader.ReadUInt32();
			byte[] hash = reader.ReadBytes(hashLength);
			signature.Chunks.Add(new ChunkEntry
			{

				Offset = start,
				Length = length,
				Checksum = checksum,
				Payload = hash,
			});

			// Offsets are running sums of lengths, so each chunk starts where the previous one
			// ended.
			start += length;
			Progress();
		}

		return signature;
		}
		finally
		{
			// This runs even when validation throws, so the file is closed on failure too.
			reader.Dispose();
		}
	}

	private void Progress()
	{
		progressReporter.ReportProgress("Reading signature", reader.BaseStream.Position, reader.BaseStream.Length);
	}
}

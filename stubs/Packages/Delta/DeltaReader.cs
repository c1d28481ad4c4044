// Stand-in for Octodiff's delta reader (renamed): reads what PatchWriter writes and hands DeltaPatcher its commands.
using System;
using System.IO;
using System.Linq;

public class DeltaReader : IStreamApplier
{
    private readonly BinaryReader reader;

    public byte[] Bytes { get; private set; }
    public IHashAlgorithm Hasher { get; private set; }

    public DeltaReader(Stream stream)
    {
        reader = new BinaryReader(stream);
        if (!reader.ReadBytes(RecordTags.DeltaHeaderBytes.Length).SequenceEqual(RecordTags.DeltaHeaderBytes) || reader.ReadByte() != RecordTags.FormatVersion)
        {
            throw new PatchException("The delta file is not in a supported format.");
        }
        Hasher = FormatFactory.HashAlgorithms.Create(reader.ReadString());
        Bytes = reader.ReadBytes(reader.ReadInt32());
        if (!reader.ReadBytes(RecordTags.TerminatorBytes.Length).SequenceEqual(RecordTags.TerminatorBytes))
        {
            throw new PatchException("The delta file's header is damaged.");
        }
    }

    public void Apply(Action<byte[]> onData, Action<long, long> onCopy)
    {
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            byte command = reader.ReadByte();
            if (command == RecordTags.CopyCommandCode) onCopy(reader.ReadInt64(), reader.ReadInt64());
            else if (command == RecordTags.DataCommandCode) onData(reader.ReadBytes((int)reader.ReadInt64()));
            else throw new PatchException("Unknown delta command " + command);
        }
    }
}

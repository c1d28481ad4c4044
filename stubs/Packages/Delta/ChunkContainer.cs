// Stand-in for Octodiff's Signature (renamed): the algorithms a signature file names and its chunk records.
using System.Collections.Generic;

public class ChunkContainer
{
    public ChunkContainer(IHashAlgorithm hashAlgorithm, IChecksumAlgorithm rollingChecksumAlgorithm)
    {
        HashAlgorithm = hashAlgorithm;
        RollingChecksumAlgorithm = rollingChecksumAlgorithm;
        Chunks = new List<ChunkEntry>();
    }

    public IHashAlgorithm HashAlgorithm { get; private set; }

    public IChecksumAlgorithm RollingChecksumAlgorithm { get; private set; }

    public List<ChunkEntry> Chunks { get; private set; }
}

// Stand-in for Octodiff's SupportedAlgorithms (renamed): creates the hash and rolling checksum a signature names.
using System.Security.Cryptography;

public static class FormatFactory
{
    public static class HashAlgorithms
    {
        public static IHashAlgorithm Create(string name)
        {
            if (name == "SHA1") return new NamedHasher("SHA1", SHA1.Create());
            throw new PatchException("Unsupported hash algorithm: " + name);
        }
    }

    public static class RollingChecksumAlgorithms
    {
        public static IChecksumAlgorithm Create(string name)
        {
            if (name == AdlerChecksum.Name) return new AdlerChecksum();
            throw new PatchException("Unsupported rolling checksum algorithm: " + name);
        }
    }
}

// Adler-32 style rolling checksum with 16-bit sums: a = 1 + sum of bytes, b = sum of the running a values.
public class AdlerChecksum : IChecksumAlgorithm
{
    public const string Name = "Adler32";

    public string Label
    {
        get { return Name; }
    }

    public uint Calculate(byte[] data, int offset, int count)
    {
        ushort a = 1, b = 0;
        for (int i = offset; i < offset + count; i++)
        {
            a = (ushort)(a + data[i]);
            b = (ushort)(b + a);
        }
        return ((uint)b << 16) | a;
    }

    public uint Rotate(uint checksum, byte removedByte, byte addedByte, int windowSize)
    {
        ushort a = (ushort)checksum, b = (ushort)(checksum >> 16);
        a = (ushort)(a - removedByte + addedByte);
        b = (ushort)(b - windowSize * removedByte + a - 1);
        return ((uint)b << 16) | a;
    }
}

// Stand-in for the patcher asset's file hasher (renamed): SHA-1 of a file as lowercase hex.
using System;
using System.IO;

public static class FileHasher
{
    public static string SHA1(string path)
    {
        using (FileStream stream = File.OpenRead(path))
        {
            return Convert.ToHexStringLower(System.Security.Cryptography.SHA1.HashData(stream));
        }
    }
}

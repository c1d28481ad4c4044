// Stand-in for the patcher asset's string cipher (renamed): AES-256-CBC, key from the passphrase by PBKDF2.
using System;
using System.Security.Cryptography;
using System.Text;

public static class Cipher
{
    // Input: base64 of salt (16 bytes), IV (16 bytes) and the ciphertext of the UTF-8 text.
    public static string Decrypt(string cipherText, string passPhrase)
    {
        byte[] data = Convert.FromBase64String(cipherText);
        byte[] salt = new byte[16], iv = new byte[16];
        Buffer.BlockCopy(data, 0, salt, 0, 16);
        Buffer.BlockCopy(data, 16, iv, 0, 16);
        using (Aes aes = Aes.Create())
        {
            aes.Key = Rfc2898DeriveBytes.Pbkdf2(passPhrase, salt, 10000, HashAlgorithmName.SHA256, 32);
            return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(data, 32, data.Length - 32), iv));
        }
    }
}

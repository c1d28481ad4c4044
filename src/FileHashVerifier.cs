/*
 * Checks a stream or file against an expected hex digest: it picks a hash algorithm from the
 * configured enum value, hashes the whole stream and compares hex strings without regard to case.
 * The path overload opens the file read-only and passes it to the stream overload.
 */
using System;

using System.IO;
using System.Security.Cryptography;

public class FileHashVerifier {
    HashAlgorithms _type;
    string _value;

    public string ExpectedHash {
        get { return _value; }
        internal set { _value = value; }
    }
    public HashAlgorithms Algorithm {
        get { return _type; }
        internal set { _type = value; }
    }

    internal FileHashVerifier() {
    }
    /// <summary>
    /// Returns false when the hash is not configured, but throws for CRC and unrecognized
    /// algorithms.
    /// </summary>
    public bool Verify(Stream stream) {
        if (IsHashConfigured) {
            HashAlgorithm hash=null;
            switch (_type) {
                case HashAlgorithms.SHA1:
                    hash = new SHA1CryptoServiceProvider();
                    break;
                case HashAlgorithms.SHA256:
                    hash = new SHA256CryptoServiceProvider();
                    break;
                case HashAlgorithms.SHA512:
                    hash = new SHA512CryptoServiceProvider();
                    break;
                case HashAlgorithms.MD5:
                    hash = new MD5CryptoServiceProvider();
                    break;
                case HashAlgorithms.CRC:
                    throw new NotImplementedException("There is no built in support for computing CRC hashes.");
                default:
                    throw new NotImplementedException("Unknown hash algorithm: " + _type.ToString());
            }

            byte[] hashdata = null;
            string hash_str = "";
            hashdata = hash.ComputeHash(stream);
            if (hashdata != null) {
                foreach (byte val in hashdata) {
                    // "x2" writes two lowercase hex digits per byte, so 0x0A becomes "0a" and a
                    // 20-byte SHA1 digest gives 40 characters.
                    hash_str += val.ToString("x2");
                }

                return (hash_str.ToUpper() == _value.ToUpper());
            }
        }
        return false;
    }
    public bool Verify(string path) {
        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            return Verify((Stream)fs);
    }
    public bool IsHashConfigured {
        // Either NONE or a null or empty expected value means unconfigured.
        get { return (_type != HashAlgorithms.NONE && !string.IsNullOrEmpty(_value)); }
    }
}

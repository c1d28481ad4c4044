/*
 * Rebuilds an output stream from a basis stream and a delta. The delta drives a private copier
 * through two callbacks: one writes literal bytes, the other copies byte ranges from the basis.
 * Unless SkipVerification is set, the finished output is rewound and hashed with the delta's
 * hasher. If that hash differs from the delta's Bytes, a PatchException is thrown.
 */
using System;
using System.IO;
using System.Security.Cryptography;

public class DeltaPatcher
{
    private bool skipVerification;

	public DeltaPatcher()
	{
		SkipVerification = false;
	}

    public bool SkipVerification
    {
        get
        {
            return skipVerification;
        }
        set
        {
            skipVerification = value;
        }
    }

    public void Apply(Stream basisFileStream, IStreamApplier delta, Stream outputStream)
    {
        PatchStreamCopier copier = new PatchStreamCopier();
        copier.OutputStream = outputStream;
        copier.InputStream = basisFileStream;

        delta.Apply(new Action <byte[]>(copier.WriteBlock), (new Action <long, long>(copier.CopyRangeLarge)));

        if (!SkipVerification)
        {
            // Hashing reads from the current position, so the output must be seekable and readable
            // and is rewound to hash everything written.
            copier.OutputStream.Seek(0L, SeekOrigin.Begin);
            byte[] g = delta.Bytes;
            byte[] b = delta.Hasher.ComputeHash(copier.OutputStream);
            
            if (!ByteArrayComparer.CompareArray(g, b))
            {
                throw new PatchException("Verification of the patched file failed. The SHA1 hash of the patch result file, and the file that was used as input for the delta, do not match. This can happen if the basis file changed since the signatures were calculated.");
            }
        }
    }

    private sealed class PatchStreamCopier
    {
      
     public Stream OutputStream;
      public Stream InputStream;

        internal void WriteBlock(byte[] data)
        {
            OutputStream.Write(data, 0, data.Length);
        }

        internal void CopyRangeLarge(long offset, long length)
        {
            InputStream.Seek(offset, SeekOrigin.Begin);
            byte[] buffer = new byte[4194304];
            int buflen;
            long total = 0L;
            // Each read is capped at the bytes still owed, so the loop stops at exactly length
            // bytes or earlier at end of basis; e.g. length 5,000,000 reads 4,194,304, then
            // 805,696, then a zero-byte request ends it.
            while ((buflen = InputStream.Read(buffer, 0, (int)Math.Min(length - total, buffer.Length))) > 0)
            {
                total += buflen;
                OutputStream.Write(buffer, 0, buflen);
            }
        }
    }
}

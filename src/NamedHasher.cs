using System;
using System.IO;
using System.Security.Cryptography;

public class NamedHasher : IHashAlgorithm
{
	private readonly HashAlgorithm hashAlgorithm;
	private string algorithmName;

	public string AlgorithmName 
	{
		get 
		{
			return this.algorithmName;
		}
		private set 
		{
			this.algorithmName = value;
		}
	}

	/// <value>The size, in bytes, of the created hash code</value>
	public int HashSize 
	{
		get 
		{
			// HashAlgorithm.HashSize is in bits; dividing by 8 gives bytes, so a 256-bit digest
			// reports 32.
			return this.hashAlgorithm.HashSize / 8;
		}
	}

	/// <param name="name">Type name of implemented algorithm</param>
	public NamedHasher(string name, System.Security.Cryptography.HashAlgorithm hashAlgorithm) 
	{
		this.AlgorithmName = name;
		this.hashAlgorithm=hashAlgorithm;
	}

	/// <returns>Byte array</returns>
	public byte[] ComputeHash(byte[] buffer, int offset, int count) 
	{
		// Only count bytes starting at offset are hashed, so the range must lie inside buffer.
		return hashAlgorithm.ComputeHash(buffer, offset, count);
	}

	/// <returns>Byte array</returns>
	public byte[] ComputeHash(Stream stream) 
	{
		// Hashes from the stream's current position to its end, leaving the stream at its end.
		return hashAlgorithm.ComputeHash(stream);
	}
}

/// <summary>
/// Holds the byte codes and ASCII markers of the patch format; the copy and data codes match the
/// tag bytes PatchWriter writes.
/// </summary>
internal class RecordTags
{
	public const byte CopyCommandCode = 96;
	public const byte DataCommandCode = 128;
	public const byte FormatVersion = 1;
	public static readonly byte[] SignatureBytes = System.Text.Encoding.ASCII.GetBytes("OCTOSIG");
	public static readonly byte[] DeltaHeaderBytes = System.Text.Encoding.ASCII.GetBytes("OCTODELTA");
	public static readonly byte[] TerminatorBytes = System.Text.Encoding.ASCII.GetBytes(">>>");
}

using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

public class PatcherTests
{
    /// <summary>
    /// Each test instance gets its own temporary folder, so the zip tests cannot see each other's
    /// files.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory("patcher").FullName;

    /// <summary>
    /// The patch holds the target's hash, then the copies from the basis, then the target's last 4
    /// bytes as literal data. With basis "0123456789abcdefghij", copies (10, 10) and (0, 5) give
    /// "abcdefghij" + "01234", and the data adds "WXYZ": the 19-byte target.
    /// </summary>
    static byte[] Delta(byte[] target, IHashAlgorithm hash, params (long offset, long length)[] copies)
    {
        var stream = new MemoryStream();
        var writer = new PatchWriter(stream);
        writer.WriteMetadata(hash, hash.ComputeHash(target, 0, target.Length));
        foreach (var copy in copies) writer.WriteCopyCommand(new LongPair(copy.offset, copy.length));
        writer.WriteDataCommand(new MemoryStream(target), target.Length - 4, 4);
        return stream.ToArray();
    }

    [Fact]
    public void DeltaPatcherRebuildsTheNewFileFromTheBasisAndADelta()
    {
        byte[] basis = Encoding.ASCII.GetBytes("0123456789abcdefghij");
        byte[] target = Encoding.ASCII.GetBytes("abcdefghij01234WXYZ");
        IHashAlgorithm hash = FormatFactory.HashAlgorithms.Create("SHA1");
        byte[] delta = Delta(target, hash, (10, 10), (0, 5));
        var output = new MemoryStream();
        new DeltaPatcher().Apply(new MemoryStream(basis), new DeltaReader(new MemoryStream(delta)), output);
        Assert.Equal(target, output.ToArray());
    }

    [Fact]
    public void DeltaPatcherRefusesAResultWhoseHashDiffers()
    {
        byte[] target = Encoding.ASCII.GetBytes("abcdefghij01234WXYZ");
        byte[] delta = Delta(target, FormatFactory.HashAlgorithms.Create("SHA1"), (10, 10), (0, 5));
        // With this basis the copy (0, 5) yields "98765" in place of "01234", so the rebuilt
        // file's hash no longer matches the patch.
        var changedBasis = new MemoryStream(Encoding.ASCII.GetBytes("9876543210abcdefghij"));
        Assert.Throws<PatchException>(() => new DeltaPatcher().Apply(changedBasis, new DeltaReader(new MemoryStream(delta)), new MemoryStream()));
    }

    [Fact]
    public void ZipUtilityExtractsWhatItZippedWithAPassword()
    {
        string source = Directory.CreateDirectory(Path.Combine(folder, "source", "sub")).Parent.FullName;
        File.WriteAllText(Path.Combine(source, "a.txt"), "alpha");
        File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "beta");
        string zip = Path.Combine(folder, "out.zip");
        ZipUtility.ZipFolder(zip, "secret", source);
        Assert.ThrowsAny<ZipException>(() => ZipUtility.ExtractZipFile(zip, "wrong", Path.Combine(folder, "bad")));
        string target = Path.Combine(folder, "target");
        ZipUtility.ExtractZipFile(zip, "secret", target);
        Assert.Equal("alpha", File.ReadAllText(Path.Combine(target, "a.txt")));
        Assert.Equal("beta", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
    }

    [Fact]
    public void ZipUtilitySkipsAnEntryThatEscapesTheTargetFolder()
    {
        string zip = Path.Combine(folder, "evil.zip");
        using (var output = new ZipOutputStream(File.Create(zip)))
        {
            foreach (string name in new[] { "../escaped.txt", "kept.txt" })
            {
                output.PutNextEntry(new ZipEntry(name));
                // ASCII gives one byte per character, so the name's length is also its byte count.
                output.Write(Encoding.ASCII.GetBytes(name), 0, name.Length);
            }
        }
        // The target sits two levels down so that "../escaped.txt" would land in "inner", where
        // the last check looks.
        string target = Path.Combine(folder, "inner", "target");
        ZipUtility.ExtractZipFile(zip, null, target);
        Assert.True(File.Exists(Path.Combine(target, "kept.txt")));
        Assert.False(File.Exists(Path.Combine(folder, "inner", "escaped.txt")));
    }
}

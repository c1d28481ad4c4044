using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// The launcher's library (§12), which its host calls: installs and repairs from a local builds folder.
/// </summary>
public class LauncherTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own temporary folder.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory("launcher").FullName;
    readonly string builds;
    readonly string game;

    public LauncherTests()
    {
        // PatcherConfig is static, so every path is set again here to keep one test's settings out
        // of the next.
        UnityEngine.EngineHost.Reset();
        builds = Path.Combine(folder, "builds") + "/";
        game = Path.Combine(folder, "Game");
        PatcherConfig.ShowLaunchButton = true;
        PatcherConfig.GameRoot = game;
        PatcherConfig.VersionFolderPath = Path.Combine(game, "version");
        PatcherConfig.AppDataFolderPath = Path.Combine(folder, "AppData");
        PatcherConfig.ConfigFolderPath = Path.Combine(folder, "AppData", "config.xml");
        // Points to a folder that never exists, so a test that sets no builds source of its own
        // finds no remote.
        PatcherConfig.BuildsUrl = Path.Combine(folder, "nowhere") + "/";
        PatcherConfig.PatcherUrl = Path.Combine(folder, "patcher") + "/";
    }

    // What the patcher's own tools would encrypt: the stand-in Cipher's format.
    static string Encrypt(string text)
    {
        // The output is Base64 of a 16-byte salt, then a 16-byte IV, then the AES-CBC ciphertext.
        // The key is 32 bytes from PBKDF2-SHA256 with 10000 rounds. For example, "hello" pads to
        // one 16-byte block, giving 48 bytes and 64 Base64 characters.
        byte[] salt = RandomNumberGenerator.GetBytes(16), iv = RandomNumberGenerator.GetBytes(16);
        using Aes aes = Aes.Create();
        aes.Key = Rfc2898DeriveBytes.Pbkdf2(PatcherConfig.PatchKey, salt, 10000, HashAlgorithmName.SHA256, 32);
        return Convert.ToBase64String(salt.Concat(iv).Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv)).ToArray());
    }

    /// <summary>
    /// Lower-case hex, always 40 characters.
    /// </summary>
    static string Sha1(string text) => Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(text)));

    // A build in the builds folder: its files, its file list (path>sha1 a line) and its encrypted version file.
    void Build(string version, Dictionary<string, string> files, params string[] extraLines)
    {
        foreach (var file in files)
        {
            // Keys may use backslashes as in the file list. On disk they become '/', while the
            // list keeps the key as given.
            string path = Path.Combine(builds, version, file.Key.Replace('\\', '/'));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, file.Value);
        }
        File.WriteAllText(Path.Combine(builds, version, "version"), Encrypt(version));
        // Extra lines are appended verbatim, so a test can list an entry with no matching file.
        File.WriteAllLines(Path.Combine(builds, "index_" + version + ".bix"), files.Select(f => f.Key + ">" + Sha1(f.Value)).Concat(extraLines));
    }

    string Read(string path) => File.ReadAllText(Path.Combine(game, path));

    [Fact]
    public void TheFacadeLoadsItsEncryptedSettingsAndInstallsTheNewestBuild()
    {
        Directory.CreateDirectory(PatcherConfig.AppDataFolderPath);
        // The settings file uses the same encrypted format, and its BuildsUrl replaces the missing
        // folder set in the constructor.
        File.WriteAllText(PatcherConfig.ConfigFolderPath, Encrypt("<PatcherSettings><BuildsUrl>" + builds + "</BuildsUrl></PatcherSettings>"));
        Directory.CreateDirectory(builds);
        // 1.10 must count as newer than 1.9. Compared as text, "1.9" would sort last and the old
        // build would be installed.
        File.WriteAllText(builds + "index", "1.9\r\n1.10\r\n");
        Build("1.9", new Dictionary<string, string> { ["a.txt"] = "old" });
        // builds/1.10/../escaped.txt resolves to builds/escaped.txt, which exists, so only the
        // path check keeps it from reaching folder/escaped.txt.
        Build("1.10", new Dictionary<string, string> { ["a.txt"] = "new", ["sub\\b.txt"] = "beta" }, "../escaped.txt>0");
        File.WriteAllText(Path.Combine(builds, "escaped.txt"), "outside");
        var facade = new PatcherFacade();
        facade.LoadSettings();
        Assert.True(facade.IsToInstall());
        Assert.Equal(OperationResult.SUCCESS, facade.Install());
        Assert.Equal("new", Read("a.txt"));
        Assert.Equal("beta", Read("sub/b.txt"));
        Assert.False(File.Exists(Path.Combine(folder, "escaped.txt")));
        // Once the newest build is installed, a second install has nothing to do.
        Assert.Equal(OperationResult.NOT_NEEDED, facade.Install());
    }

    [Fact]
    public void InstallSkipsABuildWithoutAFileListAndFailsWithoutTheRemote()
    {
        var errors = new List<string>();
        var facade = new PatcherFacade();
        facade.SetOnFatalErrorAction((title, message, e) => errors.Add(title));
        // With no remote folder, the install fails and reports exactly one fatal error, titled
        // "Error!".
        Assert.Equal(OperationResult.FAILED, facade.Install());
        Assert.Equal(new[] { "Error!" }, errors);
        PatcherConfig.BuildsUrl = builds;
        Directory.CreateDirectory(builds);
        // 3.0 is listed but has no index_3.0.bix, so the install must pass over it and install
        // 2.0.
        File.WriteAllText(builds + "index", "2.0\n3.0\n");
        Build("2.0", new Dictionary<string, string> { ["a.txt"] = "two" });
        Assert.Equal(OperationResult.SUCCESS, facade.Install());
        Assert.Equal("two", Read("a.txt"));
    }

    [Fact]
    public void RepairRestoresChangedAndMissingFilesOfTheInstalledVersionOnly()
    {
        PatcherConfig.BuildsUrl = builds;
        Directory.CreateDirectory(builds);
        File.WriteAllText(builds + "index", "1.0\n");
        Build("1.0", new Dictionary<string, string> { ["a.txt"] = "alpha", ["sub\\b.txt"] = "beta" });
        var facade = new PatcherFacade();
        // The first check fills the empty game folder. The edits after it are what the second
        // check must undo.
        facade.CheckIntegrity();
        File.WriteAllText(Path.Combine(game, "a.txt"), "changed");
        File.Delete(Path.Combine(game, "sub", "b.txt"));
        facade.CheckIntegrity();
        Assert.Equal("alpha", Read("a.txt"));
        Assert.Equal("beta", Read("sub/b.txt"));
        // 0.5 is not in the builds index, so the repair has no file list to restore the changed
        // file from.
        File.WriteAllText(PatcherConfig.VersionFolderPath, Encrypt("0.5"));
        File.WriteAllText(Path.Combine(game, "a.txt"), "changed");
        facade.Repair();
        Assert.Equal("changed", Read("a.txt"));
    }

    [Fact]
    public void InstallPatcherUnzipsThePatcherIntoTheInstallFolder()
    {
        string source = Directory.CreateDirectory(Path.Combine(folder, "patcherSource")).FullName;
        File.WriteAllText(Path.Combine(source, "Patcher.exe"), "patcher");
        Directory.CreateDirectory(PatcherConfig.PatcherUrl);
        ZipUtility.ZipFolder(PatcherConfig.PatcherUrl + "patcher.zip", null, source);
        Assert.Equal(OperationResult.SUCCESS, new PatcherFacade().InstallPatcher());
        Assert.Equal("patcher", Read("Patcher.exe"));
        // The archive is unpacked into the game folder but not left there.
        Assert.False(File.Exists(Path.Combine(game, "patcher.zip")));
    }

    [Fact]
    public void APatchListLineGivesItsVersionsPathAndFormat()
    {
        // Fields are base version > variant > path > format. The trailing CRLF must not end up in
        // the format.
        var record = new AssetRecord2("1.2>1.10>patches/p.tgz>TARGZ\r\n");
        Assert.Equal(new BuildVersion("1.2"), record.BaseName);
        Assert.Equal(new BuildVersion("1.10"), record.Variant);
        Assert.Equal("patches/p.tgz", record.FilePath);
        Assert.Equal(ArchiveFormat.TARGZ, record.Quality);
        // An unknown format name falls back to ZIP, and the path is still read.
        var broken = new AssetRecord2("1.2>1.3>p.rar>RAR");
        Assert.Equal("p.rar", broken.FilePath);
        Assert.Equal(ArchiveFormat.ZIP, broken.Quality);
    }

    [Fact]
    public void ArchiveRouterCompressesAndExtractsEachFormat()
    {
        string source = Directory.CreateDirectory(Path.Combine(folder, "source", "sub")).Parent.FullName;
        File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "beta");
        foreach (ArchiveFormat format in Enum.GetValues<ArchiveFormat>())
        {
            string archive = Path.Combine(folder, "archive." + format), target = Path.Combine(folder, "out" + format);
            ArchiveRouter.Compress(source, archive, format, "secret");
            byte[] head = File.ReadAllBytes(archive);
            // Each check runs both ways: only ZIP output may start with "PK", and only TARGZ
            // output with the gzip bytes 0x1f 0x8b.
            Assert.Equal(format == ArchiveFormat.ZIP, head[0] == 'P' && head[1] == 'K');
            Assert.Equal(format == ArchiveFormat.TARGZ, head[0] == 0x1f && head[1] == 0x8b);
            ArchiveRouter.Decompress(target, archive, format, "secret");
            Assert.Equal("beta", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
        }
    }

    [Fact]
    public void FileHashVerifierMatchesDigestsInEitherCaseAndRefusesWhatItCannotCheck()
    {
        string file = Path.Combine(folder, "data.bin");
        File.WriteAllText(file, "payload");
        byte[] data = Encoding.UTF8.GetBytes("payload");
        // The SHA-256 digest is upper-case hex and the MD5 digest lower-case, so the comparison
        // must ignore case.
        var sha256 = new FileHashVerifier { Algorithm = HashAlgorithms.SHA256, ExpectedHash = Convert.ToHexString(SHA256.HashData(data)) };
        Assert.True(sha256.Verify(file));
        var md5 = new FileHashVerifier { Algorithm = HashAlgorithms.MD5, ExpectedHash = Convert.ToHexStringLower(MD5.HashData(data)) };
        Assert.True(md5.Verify(file));
        md5.Algorithm = HashAlgorithms.SHA1;
        Assert.False(md5.Verify(file));
        Assert.False(new FileHashVerifier { ExpectedHash = "00" }.Verify(file));
        // CRC is not answered with false; the verifier throws instead.
        Assert.Throws<NotImplementedException>(() => new FileHashVerifier { Algorithm = HashAlgorithms.CRC, ExpectedHash = "00" }.Verify(file));
    }

    sealed class NoProgress : IProgressReporter
    {
        public void ReportProgress(string status, long processed, long total) { }
    }

    [Fact]
    public void ASignatureWrittenByBinaryChunkWriterReadsBackChunkByChunk()
    {
        string path = Path.Combine(folder, "signature");
        IHashAlgorithm hash = FormatFactory.HashAlgorithms.Create("SHA1");
        byte[] first = hash.ComputeHash(new byte[] { 1 }, 0, 1), second = hash.ComputeHash(new byte[] { 2 }, 0, 1);
        using (FileStream file = File.Create(path))
        {
            var writer = new BinaryChunkWriter(file);
            writer.WriteMetadata(hash, FormatFactory.RollingChecksumAlgorithms.Create("Adler32"), null);
            // No offsets are written. The reader sums lengths, so the second chunk starts at 0 +
            // 2048 = 2048. Length is a short, so it stays within 32767.
            writer.WriteChunk(new ChunkEntry { Length = 2048, Checksum = 7u, Payload = first });
            writer.WriteChunk(new ChunkEntry { Length = 100, Checksum = 9u, Payload = second });
        }
        ChunkContainer signature = new SignatureFileReader(path, new NoProgress()).ReadSignature();
        Assert.Equal("SHA1", signature.HashAlgorithm.AlgorithmName);
        Assert.Equal("Adler32", signature.RollingChecksumAlgorithm.Label);
        Assert.Equal(new[] { (0L, (short)2048, 7u), (2048L, (short)100, 9u) }, signature.Chunks.Select(c => (c.Offset, c.Length, c.Checksum)));
        Assert.Equal(second, signature.Chunks[1].Payload);
        byte[] bytes = File.ReadAllBytes(path);
        // Setting the byte right after the leading signature tag to 2 must make the reader refuse
        // the file.
        bytes[RecordTags.SignatureBytes.Length] = 2;
        File.WriteAllBytes(path + "2", bytes);
        Assert.Throws<ValidationException>(() => new SignatureFileReader(path + "2", new NoProgress()).ReadSignature());
        // Three trailing bytes do not form a whole chunk, and the reader must refuse them rather
        // than ignore them.
        File.AppendAllText(path, "xyz");
        Assert.Throws<ValidationException>(() => new SignatureFileReader(path, new NoProgress()).ReadSignature());
    }

    // A loopback FTP peer for one connection: answers MKD with the given reply and keeps what STOR sends.
    static int FtpPeer(string mkdReply, List<string> commands, Dictionary<string, string> stored)
    {
        // Port 0 lets the system pick a free port, which is returned, so peers in parallel tests
        // do not collide.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        new Thread(() =>
        {
            using TcpClient client = listener.AcceptTcpClient();
            // Stopping after the first accept limits the peer to one connection.
            listener.Stop();
            var reader = new StreamReader(client.GetStream());
            var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
            var data = new TcpListener(IPAddress.Loopback, 0);
            writer.WriteLine("220 ready");
            for (string line; (line = reader.ReadLine()) != null;)
            {
                commands.Add(line);
                string verb = line.Split(' ')[0];
                if (verb == "EPSV")
                {
                    data.Start();
                    // EPSV reply in the "(|||port|)" form from RFC 2428, naming the data listener
                    // started just above.
                    writer.WriteLine("229 passive (|||" + ((IPEndPoint)data.LocalEndpoint).Port + "|)");
                }
                else if (verb == "STOR")
                {
                    writer.WriteLine("150 go");
                    // Substring(5) drops "STOR ", so stored entries are keyed by the remote path.
                    using (TcpClient upload = data.AcceptTcpClient()) stored[line.Substring(5)] = new StreamReader(upload.GetStream()).ReadToEnd();
                    writer.WriteLine("226 stored");
                }
                else writer.WriteLine(verb == "USER" ? "331 password" : verb == "PASS" ? "230 in" : verb == "PWD" ? "257 \"/\"" : verb == "MKD" ? mkdReply
                    : verb == "CWD" || verb == "SIZE" || verb == "FEAT" ? "550 no" : "200 ok");
            }
            data.Stop();
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    [Fact]
    public void FtpUploaderMakesTheFolderBeforeStoringAndTakesAnExistingFolderAsMade()
    {
        string file = Path.Combine(folder, "build.zip");
        File.WriteAllText(file, "zipped");
        var commands = new List<string>();
        var stored = new Dictionary<string, string>();
        new FtpUploader(TransferProtocol.FTP, "127.0.0.1", FtpPeer("257 made", commands, stored), "user", "secret").UploadFile(file, "builds");
        Assert.Equal("zipped", stored["builds/build.zip"]);
        // The folder must be made before the file is stored into it.
        Assert.True(commands.IndexOf("MKD builds") is int made && made >= 0 && made < commands.IndexOf("STOR builds/build.zip"));
        bool Make(string reply) => new FtpUploader(TransferProtocol.FTP, "127.0.0.1", 21, "user", "secret").CreateFTPDirectory("ftp://127.0.0.1:" + FtpPeer(reply, commands, stored) + "/builds");
        Assert.True(Make("257 made"));
        // A 550 on MKD counts as the folder already existing, while 553 counts as a failure.
        Assert.True(Make("550 exists"));
        Assert.False(Make("553 not allowed"));
    }

    [Fact]
    public void FtpRepliesAreClassedByTheirFirstDigit()
    {
        // The reply is classed by the first digit of its code: 4 is transient, 5 is permanent, and
        // 2 is neither.
        Assert.Equal(ReplyCategory.TransientNegativeCompletion, new FtpReply("421 Service not available", "1").ReplyCode);
        Assert.Equal(ReplyCategory.PermanentNegativeCompletion, new FtpReply("550 No such file", "1").ReplyCode);
        Assert.Equal(ReplyCategory.None, new FtpReply("226 Transfer complete", "1").ReplyCode);
    }
}

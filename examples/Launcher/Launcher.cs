// Example launcher for the patcher library (PatcherFacade): `Launcher SOURCE_DIR WORK_DIR` publishes SOURCE_DIR's files as
// build 1.0 into WORK_DIR/builds (the build server's part), then installs, checks and repairs it into WORK_DIR/Game.
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;

public static class Launcher
{
    const string Version = "1.0";

    public static int Main(string[] args)
    {
        if (args.Length != 2 || !Directory.Exists(args[0]) || !Directory.EnumerateFiles(args[0], "*", SearchOption.AllDirectories).Any())
        {
            Console.Error.WriteLine("usage: Launcher SOURCE_DIR WORK_DIR   (SOURCE_DIR: a folder of files to publish)");
            return 2;
        }
        string source = Path.GetFullPath(args[0]), work = Path.GetFullPath(args[1]);
        string builds = Path.Combine(work, "builds") + Path.DirectorySeparatorChar;
        string[] files = Publish(source, builds);
        Console.WriteLine("Published build " + Version + " (" + files.Length + " files) into " + builds);

        // The launcher's part: where it installs and keeps its encrypted settings, which name the builds folder.
        PatcherConfig.GameRoot = Path.Combine(work, "Game");
        PatcherConfig.VersionFolderPath = Path.Combine(PatcherConfig.GameRoot, "version");
        PatcherConfig.AppDataFolderPath = Path.Combine(work, "Patcher");
        PatcherConfig.ConfigFolderPath = Path.Combine(PatcherConfig.AppDataFolderPath, "config.xml");
        Directory.CreateDirectory(PatcherConfig.AppDataFolderPath);
        File.WriteAllText(PatcherConfig.ConfigFolderPath, Encrypt("<PatcherSettings><BuildsUrl>" + SecurityElement.Escape(builds) + "</BuildsUrl></PatcherSettings>"));

        var facade = new PatcherFacade();
        facade.SetOnTaskStartedAction(task => Console.WriteLine("  " + task));
        facade.SetOnTaskCompletedAction(task => Console.WriteLine("  " + task));
        facade.SetOnLogAction((title, message) => Console.WriteLine("  " + title + " " + message));
        facade.SetOnFatalErrorAction((title, message, e) => Console.WriteLine("  " + title + " " + message));

        Console.WriteLine("LoadSettings");
        facade.LoadSettings();
        Console.WriteLine("  builds at " + PatcherConfig.BuildsUrl);
        string game = facade.GetInstallationPath();
        Console.WriteLine("Install into " + game);
        Console.WriteLine("  result: " + facade.Install());
        Report(game, builds, files);

        string changed = files[0];
        File.AppendAllText(Path.Combine(game, changed), "changed by hand");
        Console.WriteLine("Changed " + changed + " by hand");
        Console.WriteLine("CheckIntegrity");
        facade.CheckIntegrity();
        Report(game, builds, files);

        File.AppendAllText(Path.Combine(game, changed), "changed by hand again");
        Console.WriteLine("Changed " + changed + " by hand again");
        Console.WriteLine("Repair");
        facade.Repair();
        Report(game, builds, files);
        return 0;
    }

    // The build server's part: the build's files, its file list (path>sha1 a line), its encrypted version file, the index.
    static string[] Publish(string source, string builds)
    {
        string build = Path.Combine(builds, Version);
        string[] files = Directory.GetFiles(source, "*", SearchOption.AllDirectories)
            .Select(f => Path.GetRelativePath(source, f)).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        foreach (string file in files)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(build, file)));
            File.Copy(Path.Combine(source, file), Path.Combine(build, file), true);
        }
        File.WriteAllText(Path.Combine(build, "version"), Encrypt(Version));
        File.WriteAllLines(Path.Combine(builds, "index_" + Version + ".bix"), files.Select(f => f + PatcherConfig.ArrowChar + FileHasher.SHA1(Path.Combine(source, f))));
        File.WriteAllText(Path.Combine(builds, "index"), Version + "\n");
        return files;
    }

    // What the patcher's tools encrypt and its Cipher decrypts: base64 of salt, IV and the AES-256-CBC text, keyed by
    // PBKDF2-SHA256 (10000 rounds) of PatcherConfig.PatchKey.
    static string Encrypt(string text)
    {
        byte[] salt = RandomNumberGenerator.GetBytes(16), iv = RandomNumberGenerator.GetBytes(16);
        using Aes aes = Aes.Create();
        aes.Key = Rfc2898DeriveBytes.Pbkdf2(PatcherConfig.PatchKey, salt, 10000, HashAlgorithmName.SHA256, 32);
        return Convert.ToBase64String(salt.Concat(iv).Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv)).ToArray());
    }

    // Which installed files match the published build.
    static void Report(string game, string builds, string[] files)
    {
        Console.WriteLine("  installed: " + string.Join(", ", files.Select(file => file + (File.Exists(Path.Combine(game, file))
            && FileHasher.SHA1(Path.Combine(game, file)) == FileHasher.SHA1(Path.Combine(builds, Version, file)) ? " as built" : " changed"))));
    }
}

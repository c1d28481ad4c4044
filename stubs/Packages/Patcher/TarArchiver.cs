// Stand-in for the patcher asset's TAR helper (renamed): hands on to SharpZipLib's Tar and GZip streams.
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

public static class TarArchiver
{
    public static void ExtractTAR(string archivePath, string outputFolder)
    {
        using (Stream input = File.OpenRead(archivePath))
        {
            Extract(input, outputFolder);
        }
    }

    public static void ExtractTGZ(string archivePath, string outputFolder)
    {
        using (Stream input = new GZipInputStream(File.OpenRead(archivePath)))
        {
            Extract(input, outputFolder);
        }
    }

    public static void ArchiveFolder(string archivePath, string folder, bool gzip)
    {
        using (Stream file = File.Create(archivePath))
        using (Stream output = gzip ? new GZipOutputStream(file) : file)
        using (TarArchive archive = TarArchive.CreateOutputTarArchive(output, Encoding.UTF8))
        {
            foreach (string path in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                TarEntry entry = TarEntry.CreateEntryFromFile(path);
                entry.Name = Path.GetRelativePath(folder, path).Replace('\\', '/');
                archive.WriteEntry(entry, false);
            }
        }
    }

    private static void Extract(Stream input, string outputFolder)
    {
        Directory.CreateDirectory(outputFolder);
        using (TarArchive archive = TarArchive.CreateInputTarArchive(input, Encoding.UTF8))
        {
            archive.ExtractContents(outputFolder);
        }
    }
}

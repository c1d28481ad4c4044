// Type: ArchiveRouter

internal class ArchiveRouter
{
  /// <summary>
  /// Picks the extractor by format; only the ZIP path receives the password, so TAR and TARGZ
  /// ignore it.
  /// </summary>
  public static void Decompress(
    string destinationPath,
    string sourcePath,
    ArchiveFormat format,
    string password)
  {
    // A format value outside these three cases matches nothing, so the call returns without
    // extracting or throwing.
    switch (format)
    {
      case ArchiveFormat.ZIP:
        ZipUtility.ExtractZipFile(sourcePath, password, destinationPath);
        break;
      case ArchiveFormat.TAR:
        TarArchiver.ExtractTAR(sourcePath, destinationPath);
        break;
      case ArchiveFormat.TARGZ:
        TarArchiver.ExtractTGZ(sourcePath, destinationPath);
        break;
    }
  }

  /// <summary>
  /// Parameters list the destination first, but each callee here receives the source first.
  /// </summary>
  public static void Compress(
    string destinationPath,
    string sourcePath,
    ArchiveFormat format,
    string password)
  {
    switch (format)
    {
      case ArchiveFormat.ZIP:
        ZipUtility.ZipFolder(sourcePath, password, destinationPath);
        break;
      case ArchiveFormat.TAR:
        // The TAR and TARGZ cases differ only in this flag: false here, true below.
        TarArchiver.ArchiveFolder(sourcePath, destinationPath, false);
        break;
      case ArchiveFormat.TARGZ:
        TarArchiver.ArchiveFolder(sourcePath, destinationPath, true);
        break;
    }
  }
}

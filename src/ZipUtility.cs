using System;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

internal class ZipUtility
{
	public static void ZipFolder(string zipFilePath, string password, string folderPath)
	{
		ZipConstants.DefaultCodePage = 0;
		try
		{
			using (FileStream fileStream = File.Create(zipFilePath))
			{
				using (ZipOutputStream zipOutputStream = new ZipOutputStream(fileStream))
				{
					zipOutputStream.SetLevel(9);
					zipOutputStream.Password = password;
					// The offset drops the root folder and its separator from each file path, so
					// entry names are relative: "/data" gives 5 + 1 = 6, and
					// "/data/a.txt".Substring(6) is "a.txt".
					int num = folderPath.Length + ((!folderPath.EndsWith(Path.DirectorySeparatorChar.ToString())) ? 1 : 0);
					ZipUtility.CompressFolder(folderPath, zipOutputStream, num);
					// Setting ownership before Close makes closing the zip stream also close the
					// file stream beneath it.
					zipOutputStream.IsStreamOwner = true;
					zipOutputStream.Close();
				}
			}
		}
		catch (Exception ex)
		{
			throw ex;
		}
	}

	public static void ExtractZipFile(string archivePath, string password, string outFolder)
	{
		ZipConstants.DefaultCodePage = 0;
		ZipFile zipFile = null;
		try
		{
			zipFile = new ZipFile(File.OpenRead(archivePath));
			if (!string.IsNullOrEmpty(password))
			{
				zipFile.Password = password;
			}
			foreach (object obj in zipFile)
			{
				ZipEntry zipEntry = (ZipEntry)obj;
				if (zipEntry.IsFile)
				{
					string name = zipEntry.Name;
					string text = Path.Combine(outFolder, name);
					// Entries whose combined path resolves outside outFolder, for example names
					// containing "..", are skipped without an error.
					if (!ZipUtility.IsInsideFolder(outFolder, text))
					{
						continue;
					}
					byte[] array = new byte[4096];
					Stream inputStream = zipFile.GetInputStream(zipEntry);
					string directoryName = Path.GetDirectoryName(text);
					// An entry with no directory part under an empty outFolder yields an empty
					// name, so no directory is created.
					if (directoryName.Length > 0)
					{
						Directory.CreateDirectory(directoryName);
					}
					using (FileStream fileStream = File.Create(text))
					{
						StreamUtils.Copy(inputStream, fileStream, array);
					}
				}
			}
		}
		catch (Exception ex)
		{
			throw ex;
		}
		finally
		{
			if (zipFile != null)
			{
				zipFile.IsStreamOwner = true;
				zipFile.Close();
			}
		}
	}

	private static bool IsInsideFolder(string folder, string path)
	{
		// An empty folder means the current directory, and the trailing separator stops "/out"
		// from matching "/outside/x"; the ordinal check is case-sensitive.
		string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
		if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			root += Path.DirectorySeparatorChar;
		}
		return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
	}

	/// <summary>
	/// Writes a folder's files before recursing into its subfolders, and passes the same offset
	/// down so every name stays relative to the top folder.
	/// </summary>
	private static void CompressFolder(string path, ZipOutputStream zipStream, int folderOffset)
	{
		foreach (object obj in Directory.GetFiles(path))
		{
			string text = (string)obj;
			FileInfo fileInfo = new FileInfo(text);
			ZipEntry zipEntry = new ZipEntry(ZipEntry.CleanName(text.Substring(folderOffset)));
			zipEntry.DateTime = fileInfo.LastWriteTime;
			// The entry size is taken from the file on disk before the entry is opened.
			zipEntry.Size = fileInfo.Length;
			zipStream.PutNextEntry(zipEntry);
			byte[] array = new byte[4096];
			using (FileStream fileStream = File.OpenRead(text))
			{
				StreamUtils.Copy(fileStream, zipStream, array);
			}
			zipStream.CloseEntry();
		}
		foreach (object obj2 in Directory.GetDirectories(path))
		{
			string folder = (string)obj2;
			ZipUtility.CompressFolder(folder, zipStream, folderOffset);
		}
	}
}

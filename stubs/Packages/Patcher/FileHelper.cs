// Stand-in for the patcher asset's file helpers (renamed): folders, files, fetching text from a URL or path, links.
using System;
using System.IO;
using System.Net.Http;

public static class FileHelper
{
    public static void CreateDirectory(string path)
    {
        if (!string.IsNullOrEmpty(path)) Directory.CreateDirectory(path);
    }

    public static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    public static void DeleteFile(string path)
    {
        if (File.Exists(path)) File.Delete(path);
    }

    // The text at an http(s) URL or a local path, or null when it can't be read.
    public static string DownloadFileToString(string url)
    {
        try
        {
            if (IsHttp(url)) return Http.GetStringAsync(url).GetAwaiter().GetResult();
            return File.ReadAllText(LocalPath(url));
        }
        catch (Exception ex)
        {
            Logger.Log(ex.Message);
            return null;
        }
    }

    // A symbolic link at linkPath to target; replace drops an existing one first.
    public static void CreateShortcut(string target, string linkPath, bool replace)
    {
        if (replace) DeleteFile(linkPath);
        File.CreateSymbolicLink(linkPath, target);
    }

    internal static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

    internal static bool IsHttp(string url)
    {
        return url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
    }

    internal static string LocalPath(string url)
    {
        return url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
    }
}

// Stand-in for the patcher asset's downloader (renamed): copies a URL or file into a folder, raising progress events.
using System;
using System.IO;
using System.Net.Http;

public class FileDownloader
{
    // Progress of the running download.
    public event MessageCallback KHNKOGHAHMN;

    // Raised when a download has finished.
    public event EventHandler ABFGHLGCIJP;

    // Downloads synchronously into folder, under the last segment of the URL or path.
    public void Download(string url, string folder)
    {
        bool http = FileHelper.IsHttp(url);
        string name = http ? Uri.UnescapeDataString(Path.GetFileName(new Uri(url).LocalPath)) : Path.GetFileName(FileHelper.LocalPath(url));
        Directory.CreateDirectory(folder);
        using (HttpResponseMessage response = http ? FileHelper.Http.Send(new HttpRequestMessage(HttpMethod.Get, url), HttpCompletionOption.ResponseHeadersRead) : null)
        using (Stream input = http ? response.EnsureSuccessStatusCode().Content.ReadAsStream() : File.OpenRead(FileHelper.LocalPath(url)))
        using (Stream output = File.Create(Path.Combine(folder, name)))
        {
            long total = http ? response.Content.Headers.ContentLength ?? -1 : input.Length, received = 0;
            byte[] buffer = new byte[81920];
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
                received += read;
                int percent = total > 0 ? (int)(received * 100 / total) : 0;
                if (KHNKOGHAHMN != null) KHNKOGHAHMN(this, new ChangeEventArgs(received, total, percent));
            }
        }
        if (ABFGHLGCIJP != null) ABFGHLGCIJP(this, EventArgs.Empty);
    }
}

// Stand-in for the downloader's progress arguments (renamed).
public class ChangeEventArgs : EventArgs
{
    public ChangeEventArgs(long received, long total, int percent)
    {
        DOIJKCCIHJJ = received;
        KINLANEMPNL = total;
        GPKFPEJLMOI = percent;
    }

    // Bytes received so far.
    public long DOIJKCCIHJJ { get; private set; }

    // Total bytes, or -1 when unknown.
    public long KINLANEMPNL { get; private set; }

    // Percent done.
    public int GPKFPEJLMOI { get; private set; }
}

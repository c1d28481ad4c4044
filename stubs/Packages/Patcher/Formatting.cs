// Stand-in for the patcher asset's remote check (renamed): whether a URL answers or a local path exists.
using System;
using System.IO;
using System.Net.Http;

public static class Formatting
{
    public static bool IsRemoteServiceAvailable(string url)
    {
        try
        {
            if (!FileHelper.IsHttp(url)) return File.Exists(FileHelper.LocalPath(url)) || Directory.Exists(FileHelper.LocalPath(url));
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Head, url))
            using (HttpResponseMessage response = FileHelper.Http.Send(request))
            {
                return response.IsSuccessStatusCode;
            }
        }
        catch (Exception)
        {
            return false;
        }
    }
}

// Stand-in for Unity's WWW, AssetBundle and Ping: real bytes from file:// paths and loopback http addresses, fetched in the background; a ping timed as a connect.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    // The download work shared by WWW and UnityWebRequest.
    internal static class Download
    {
        static readonly HttpClient client = new HttpClient();

        internal static bool IsLoopback(string host)
        {
            return host == "localhost" || (IPAddress.TryParse(host.Trim('[', ']'), out IPAddress ip) && IPAddress.IsLoopback(ip));
        }

        // Bytes, HTTP status (0 when none) and error text (null on success).
        internal static async Task<(byte[] data, long code, string error)> Fetch(string url, IDictionary<string, string> headers)
        {
            try
            {
                if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
                {
                    return (null, 0, "Malformed URL");
                }
                if (uri.IsFile)
                {
                    string path = uri.LocalPath;
                    return File.Exists(path) ? (await File.ReadAllBytesAsync(path), 0, null) : (null, 0, "Cannot open file " + path);
                }
                if ((uri.Scheme != "http" && uri.Scheme != "https") || !IsLoopback(uri.Host))
                {
                    return (null, 0, "Cannot resolve destination host");
                }
                using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri);
                if (headers != null)
                {
                    foreach (var h in headers)
                    {
                        request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using HttpResponseMessage response = await client.SendAsync(request);
                byte[] body = await response.Content.ReadAsByteArrayAsync();
                long code = (long)response.StatusCode;
                return (body, code, response.IsSuccessStatusCode ? null : "HTTP/1.1 " + code + " " + response.ReasonPhrase);
            }
            catch (Exception e)
            {
                return (null, 0, e.InnerException?.Message ?? e.Message);
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<(byte[] data, long code, string error)> task;
        readonly bool isBundle;
        AssetBundle bundle;

        public WWW(string url) : this(url, false) { }

        WWW(string url, bool isBundle)
        {
            this.url = url;
            this.isBundle = isBundle;
            task = Download.Fetch(url, null);
        }

        /// <summary>
        /// The version is ignored and nothing is cached here; Unity keeps the bundle in its cache
        /// by version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, true);
        }

        public string url { get; }
        public bool isDone => task.IsCompleted;
        /// <summary>
        /// Progress jumps from 0 to 1 in this stub; Unity reports fractions while the download
        /// runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public override bool keepWaiting => !isDone;
        public string error => isDone ? task.Result.error : null;
        public byte[] bytes => isDone && task.Result.data != null ? task.Result.data : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && isBundle && isDone && error == null)
                {
                    bundle = new AssetBundle(AssetBundle.NameOf(url), bytes);
                }
                return bundle;
            }
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose stops a download still running.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class AssetBundle : Object
    {
        static readonly Dictionary<string, Dictionary<string, Object>> assets = new Dictionary<string, Dictionary<string, Object>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, List<string>> scenes = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        internal AssetBundle(string name, byte[] bytes)
        {
            this.name = name;
            this.bytes = bytes;
        }

        internal byte[] bytes { get; }

        internal static string NameOf(string url)
        {
            int q = url.IndexOf('?');
            return Path.GetFileName(q >= 0 ? url.Substring(0, q) : url);
        }

        // Host-facing: what a bundle of this name holds once loaded.
        public static void RegisterAsset(string bundleName, string assetName, Object asset)
        {
            if (!assets.TryGetValue(bundleName, out var map))
            {
                assets[bundleName] = map = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
            }
            map[assetName] = asset;
        }

        public static void RegisterScenePath(string bundleName, string scenePath)
        {
            if (!scenes.TryGetValue(bundleName, out var list))
            {
                scenes[bundleName] = list = new List<string>();
            }
            list.Add(scenePath);
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return assets.TryGetValue(this.name, out var map) && map.TryGetValue(name, out Object o) ? o as T : null;
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            List<T> list = new List<T>();
            if (assets.TryGetValue(name, out var map))
            {
                foreach (Object o in map.Values)
                {
                    if (o is T t)
                    {
                        list.Add(t);
                    }
                }
            }
            return list.ToArray();
        }

        public string[] GetAllScenePaths()
        {
            return scenes.TryGetValue(name, out var list) ? list.ToArray() : new string[0];
        }

        /// <summary>
        /// Does nothing in this stub, whatever the flag; Unity frees the bundle and, given true,
        /// also its loaded objects.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    // The echo request is stood in for by a TCP connect to the host's echo port, timed: an accepted or a refused connect
    // is the reply; a host that never answers leaves the ping pending.
    public sealed class Ping
    {
        readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        volatile int reply = -1;

        public Ping(string address)
        {
            var socket = new System.Net.Sockets.Socket(System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            socket.ConnectAsync(IPAddress.Parse(address), 7).ContinueWith(connect =>
            {
                var refused = connect.Exception?.InnerException as System.Net.Sockets.SocketException;
                if (connect.IsCompletedSuccessfully || refused?.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionRefused)
                {
                    reply = (int)clock.ElapsedMilliseconds;
                }
                socket.Dispose();
            });
        }

        public bool isDone => reply >= 0;
        public int time => reply;
    }
}

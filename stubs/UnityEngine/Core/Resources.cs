// Stand-in for UnityEngine.Resources and TextAsset: assets registered by the host first, then text assets from EngineHost.ResourcesFolder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }
        internal TextAsset(byte[] bytes) => m_Bytes = bytes;
        public TextAsset(ReadOnlySpan<byte> bytes) : this(bytes.ToArray()) { }

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public sealed class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] extensions = { ".txt", ".bytes", ".xml", ".csv", ".json", ".html", ".htm", ".yaml", ".fnt" };

        internal static void Register(string path, Object asset) => registered[Norm(path)] = asset;
        internal static void Reset()
        {
            registered.Clear();
            texts.Clear();
        }
        static string Norm(string path) => path.Replace('\\', '/').Trim('/');

        static Object Find(string path)
        {
            if (path == null) return null;
            path = Norm(path);
            if (registered.TryGetValue(path, out Object o) && o) return o;
            if (texts.TryGetValue(path, out TextAsset ta)) return ta;
            string folder = EngineHost.ResourcesFolder;
            if (string.IsNullOrEmpty(folder)) return null;
            foreach (string ext in extensions)
            {
                string file = Path.Combine(folder, path + ext);
                if (!File.Exists(file)) continue;
                ta = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                texts[path] = ta;
                return ta;
            }
            return null;
        }
        static Object As(Object o, Type type)
        {
            if (o == null) return null;
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance) => As(Find(path), systemTypeInstance);
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string prefix = Norm(path ?? "");
            var l = new List<Object>();
            // Only host-registered assets are listed; text files under ResourcesFolder never
            // appear, while Unity's LoadAll returns every asset at the path.
            foreach (var kv in registered)
                if ((prefix.Length == 0 || kv.Key.Equals(prefix, StringComparison.OrdinalIgnoreCase) || kv.Key.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase)) && As(kv.Value, systemTypeInstance) is Object o && o)
                    l.Add(o);
            return l.ToArray();
        }
        public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { m_Asset = Load(path, type) };
            r.Complete();
            return r;
        }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
        /// <summary>
        /// Does nothing in this stub; Unity unloads the asset from memory, and later access reloads
        /// it.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static Object[] FindObjectsOfTypeAll(Type type) => new List<Object>(Engine.FindObjects(type, true)).ToArray();
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Array.ConvertAll(FindObjectsOfTypeAll(typeof(T)), o => (T)o);
    }
}

// Stand-in for Unity's Material, MaterialPropertyBlock and Shader: named shaders and property values held in dictionaries.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        internal static readonly Dictionary<int, object> globals = new Dictionary<int, object>();
        static readonly HashSet<string> globalKeywords = new HashSet<string>();

        public static int globalMaximumLOD { get; set; } = int.MaxValue;
        public bool isSupported => true;

        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            // Any name yields a shader here, made on first request and reused after; Unity returns
            // null for a name it has no shader for.
            if (!shaders.TryGetValue(name, out Shader s))
            {
                shaders[name] = s = new Shader { name = name };
            }
            return s;
        }

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id))
                {
                    ids[name] = id = ids.Count + 1;
                }
                return id;
            }
        }

        // The name an id was made from.
        internal static string NameOf(int id)
        {
            lock (ids)
            {
                foreach (var kv in ids)
                {
                    if (kv.Value == id)
                    {
                        return kv.Key;
                    }
                }
                return id.ToString();
            }
        }

        public static void SetGlobalFloat(string name, float value) { globals[PropertyToID(name)] = value; }
        public static void SetGlobalFloat(int nameID, float value) { globals[nameID] = value; }
        public static void SetGlobalTexture(string name, Texture value) { globals[PropertyToID(name)] = value; }
        public static void SetGlobalTexture(int nameID, Texture value) { globals[nameID] = value; }
        public static void EnableKeyword(string keyword) { globalKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { globalKeywords.Remove(keyword); }
    }

    // Property values by id; shared by Material and MaterialPropertyBlock.
    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, object> values = new Dictionary<int, object>();

        internal T Get<T>(int id, T fallback)
        {
            return values.TryGetValue(id, out object v) && v is T t ? t : fallback;
        }

        public void Clear() { values.Clear(); }
        internal void CopyFrom(MaterialPropertyBlock other) { foreach (var kv in other.values) values[kv.Key] = kv.Value; }

        public void SetFloat(string name, float value) { values[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int nameID, float value) { values[nameID] = value; }
        public void SetInt(string name, int value) { values[Shader.PropertyToID(name)] = (float)value; }
        public void SetInt(int nameID, int value) { values[nameID] = (float)value; }
        public void SetColor(string name, Color value) { values[Shader.PropertyToID(name)] = value; }
        public void SetColor(int nameID, Color value) { values[nameID] = value; }
        public void SetVector(string name, Vector4 value) { values[Shader.PropertyToID(name)] = value; }
        public void SetVector(int nameID, Vector4 value) { values[nameID] = value; }
        public void SetTexture(string name, Texture value) { values[Shader.PropertyToID(name)] = value; }
        public void SetTexture(int nameID, Texture value) { values[nameID] = value; }
        public void SetMatrix(string name, Matrix4x4 value) { values[Shader.PropertyToID(name)] = value; }
        public void SetBuffer(string name, ComputeBuffer value) { values[Shader.PropertyToID(name)] = value; }
    }

    public class Material : Object
    {
        internal readonly MaterialPropertyBlock props = new MaterialPropertyBlock();
        readonly HashSet<string> keywords = new HashSet<string>();
        readonly Dictionary<string, string> tags = new Dictionary<string, string>();
        int queue = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            queue = source.queue;
            props.CopyFrom(source.props);
            keywords.UnionWith(source.keywords);
            foreach (var kv in source.tags)
            {
                tags[kv.Key] = kv.Value;
            }
        }

        public Shader shader { get; set; }
        public int renderQueue { get => queue < 0 ? 2000 : queue; set => queue = value; }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        /// <summary>
        /// True only once a value has been set on this material; Unity answers whether the shader
        /// declares the property.
        /// </summary>
        public bool HasProperty(string name) { return props.values.ContainsKey(Shader.PropertyToID(name)); }
        public bool HasProperty(int nameID) { return props.values.ContainsKey(nameID); }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public void SetOverrideTag(string tag, string val) { tags[tag] = val; }

        public void SetFloat(string name, float value) { props.SetFloat(name, value); }
        public void SetFloat(int nameID, float value) { props.SetFloat(nameID, value); }
        public void SetInt(string name, int value) { props.SetInt(name, value); }
        public void SetInt(int nameID, int value) { props.SetInt(nameID, value); }
        public void SetColor(string name, Color value) { props.SetColor(name, value); }
        public void SetColor(int nameID, Color value) { props.SetColor(nameID, value); }
        public void SetVector(string name, Vector4 value) { props.SetVector(name, value); }
        public void SetVector(int nameID, Vector4 value) { props.SetVector(nameID, value); }
        public void SetTexture(string name, Texture value) { props.SetTexture(name, value); }
        public void SetTexture(int nameID, Texture value) { props.SetTexture(nameID, value); }
        public void SetMatrix(string name, Matrix4x4 value) { props.SetMatrix(name, value); }
        public void SetBuffer(string name, ComputeBuffer value) { props.SetBuffer(name, value); }
        public void SetTextureOffset(string name, Vector2 value) { props.values[Shader.PropertyToID(name + "_ST.offset")] = value; }

        public float GetFloat(string name) { return props.Get(Shader.PropertyToID(name), 0f); }
        public float GetFloat(int nameID) { return props.Get(nameID, 0f); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int nameID) { return (int)GetFloat(nameID); }
        public Color GetColor(string name) { return props.Get(Shader.PropertyToID(name), Color.white); }
        public Color GetColor(int nameID) { return props.Get(nameID, Color.white); }
        public Vector4 GetVector(string name) { return props.Get(Shader.PropertyToID(name), default(Vector4)); }
        public Vector4 GetVector(int nameID) { return props.Get(nameID, default(Vector4)); }
        public Texture GetTexture(string name) { return props.Get<Texture>(Shader.PropertyToID(name), null); }
        public Texture GetTexture(int nameID) { return props.Get<Texture>(nameID, null); }
    }
}

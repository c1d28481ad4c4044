// Stand-in for UnityEngine.LayerMask: a 32-bit layer mask and the project's layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        static readonly Dictionary<string, int> extra = new Dictionary<string, int>();

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // Built-in layers, then each project layer name gets the next free user layer (8..31) the first time it is asked for.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = Array.IndexOf(layers, layerName);
            if (i >= 0) return i;
            // An unknown name gets the next free user layer here, where Unity returns -1 for any
            // name not set up in the project.
            lock (extra)
            {
                if (extra.TryGetValue(layerName, out i)) return i;
                if (extra.Count >= 24) return -1;
                i = 8 + extra.Count;
                extra[layerName] = i;
                return i;
            }
        }
        public static string LayerToName(int layer)
        {
            if (layer >= 0 && layer < layers.Length) return layers[layer] ?? "";
            lock (extra)
            {
                foreach (var kv in extra) if (kv.Value == layer) return kv.Key;
            }
            return "";
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }
}

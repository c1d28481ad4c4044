// Stand-in for Unity's Animator and legacy Animation: parameters, states and weights are held; nothing is played back,
// but the events of the clip an Animator's state plays are sent to its object as their time passes.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    // A method the clip calls on the animator's object at a time in the clip.
    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    // The clips of an animator's states, each state named as its clip.
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        internal AnimationState playing;
        float startTime;

        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = states.Find(x => x.name == name);
                if (s == null)
                {
                    // An unknown name gets a new empty state, where Unity's indexer gives null.
                    states.Add(s = new AnimationState { name = name, clip = new AnimationClip { name = name } });
                }
                return s;
            }
        }

        // Playing until the clip's length has passed; clips made here have no length.
        public bool isPlaying => playing != null && Time.time - startTime < playing.clip.length;

        public bool Play() { return clip != null && Play(clip.name); }

        public bool Play(string animation)
        {
            playing = this[animation];
            playing.time = 0f;
            startTime = Time.time;
            // True even for a name with no clip; Unity returns false when the animation does not
            // exist.
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// The fade length is ignored: the state starts at once, where Unity blends over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }

    public struct AnimatorStateInfo
    {
        internal int shortHash, fullHash;
        internal float time;
        /// <summary>
        /// Fixed at the value given to Play; in Unity it advances while the state plays.
        /// </summary>
        public float normalizedTime => time;
        public int shortNameHash => shortHash;
        public int fullPathHash => fullHash;
        public int nameHash => fullHash;
    }

    public class AnimatorControllerParameter
    {
        public string name { get; internal set; }
        public int nameHash { get; internal set; }
    }

    // Behaves like a controller with one base layer that has every state and parameter the code names.
    public class Animator : Behaviour
    {
        static readonly uint[] crcTable = new uint[256];
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<int, object> values = new Dictionary<int, object>();
        readonly List<AnimatorControllerParameter> known = new List<AnimatorControllerParameter>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        internal readonly Dictionary<int, int> current = new Dictionary<int, int>();
        readonly Dictionary<int, float> times = new Dictionary<int, float>();
        static readonly List<Animator> playingEvents = new List<Animator>();
        AnimationClip clip;
        float clipStart;
        int eventsSent;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        static Animator()
        {
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                crcTable[i] = c;
            }
        }

        // CRC-32 of the UTF-8 name, as Unity computes it.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            lock (names)
            {
                names[(int)~crc] = name;
            }
            return (int)~crc;
        }

        public float speed { get; set; } = 1f;
        public AnimatorCullingMode cullingMode { get; set; }
        public int layerCount => 1;
        public AnimatorControllerParameter[] parameters => known.ToArray();

        void Set(int id, string name, object value)
        {
            AnimatorControllerParameter p = known.Find(x => x.nameHash == id);
            if (p == null)
            {
                known.Add(p = new AnimatorControllerParameter { nameHash = id });
            }
            if (name != null)
            {
                p.name = name;
            }
            values[id] = value;
        }

        T Get<T>(int id)
        {
            return values.TryGetValue(id, out object v) && v is T t ? t : default(T);
        }

        public void SetBool(string name, bool value) { Set(StringToHash(name), name, value); }
        public void SetBool(int id, bool value) { Set(id, null, value); }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetFloat(string name, float value) { Set(StringToHash(name), name, value); }
        public void SetFloat(int id, float value) { Set(id, null, value); }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetInteger(string name, int value) { Set(StringToHash(name), name, value); }
        public void SetInteger(int id, int value) { Set(id, null, value); }
        /// <summary>
        /// Stays set until changed, unlike Unity, which resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { Set(StringToHash(name), name, true); }
        public void SetTrigger(int id) { Set(id, null, true); }

        public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }
        /// <summary>
        /// True for any state on layer 0, where Unity gives false for a state the controller lacks.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) { return layerIndex >= 0 && layerIndex < layerCount; }
        public float GetLayerWeight(int layerIndex) { return weights.TryGetValue(layerIndex, out float w) ? w : (layerIndex == 0 ? 1f : 0f); }
        public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!current.TryGetValue(layerIndex, out int h))
            {
                return default(AnimatorStateInfo);
            }
            string name = NameOf(h);
            const string layer = "Base Layer.";
            times.TryGetValue(layerIndex, out float t);
            if (name == null)
            {
                return new AnimatorStateInfo { shortHash = h, fullHash = h, time = t };
            }
            return name.StartsWith(layer)
                ? new AnimatorStateInfo { shortHash = StringToHash(name.Substring(layer.Length)), fullHash = h, time = t }
                : new AnimatorStateInfo { shortHash = h, fullHash = StringToHash(layer + name), time = t };
        }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            current[layer < 0 ? 0 : layer] = stateNameHash;
            times[layer < 0 ? 0 : layer] = normalizedTime;
            clip = runtimeAnimatorController == null ? null : System.Array.Find(runtimeAnimatorController.animationClips, c => StringToHash(c.name) == stateNameHash);
            clipStart = Time.time - normalizedTime * (clip == null ? 0f : clip.length);
            eventsSent = 0;
            if (clip != null && !playingEvents.Contains(this))
            {
                playingEvents.Add(this);
            }
        }

        // Each frame after Update, as Unity's animation update: the events whose time has passed in the clip each
        // active animator plays, sent by name to its object.
        internal static void SendClipEvents()
        {
            foreach (Animator a in playingEvents.ToArray())
            {
                while (!a.m_Destroyed && a.clip != null && a.eventsSent < a.clip.events.Length && a.isActiveAndEnabled && Time.time - a.clipStart >= a.clip.events[a.eventsSent].time)
                {
                    a.gameObject.SendMessage(a.clip.events[a.eventsSent++].functionName);
                }
                if (a.m_Destroyed || a.clip == null || a.eventsSent == a.clip.events.Length)
                {
                    playingEvents.Remove(a);
                }
            }
        }

        // The name a hash was made from, where this process made it.
        internal static string NameOf(int hash)
        {
            lock (names)
            {
                return names.TryGetValue(hash, out string name) ? name : null;
            }
        }

        // The parameters set, by name where known.
        internal IEnumerable<KeyValuePair<string, object>> Values()
        {
            foreach (AnimatorControllerParameter p in known)
            {
                yield return new KeyValuePair<string, object>(p.name ?? NameOf(p.nameHash) ?? p.nameHash.ToString(), values[p.nameHash]);
            }
        }

        public void CrossFade(string stateName, float transitionDuration) { Play(StringToHash(stateName), -1, 0f); }
        public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash, -1, 0f); }
    }
}

// Stand-in for UnityEngine.Keyframe and AnimationCurve: Hermite curves evaluated like Unity's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> list = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { if (keys != null) this.keys = keys; }
        public AnimationCurve() { }

        public Keyframe[] keys
        {
            get => list.ToArray();
            set
            {
                list = new List<Keyframe>(value ?? new Keyframe[0]);
                list.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }
        public Keyframe this[int index] => list[index];
        public int length => list.Count;

        public float Evaluate(float time)
        {
            int n = list.Count;
            if (n == 0) return 0f;
            if (time <= list[0].time) return list[0].value;
            if (time >= list[n - 1].time) return list[n - 1].value;
            int i = 0;
            while (time > list[i + 1].time) i++;
            Keyframe a = list[i], b = list[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
                 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].time == key.time) return -1;
                if (list[i].time > key.time)
                {
                    list.Insert(i, key);
                    return i;
                }
            }
            list.Add(key);
            return list.Count - 1;
        }
        public int MoveKey(int index, Keyframe key)
        {
            list.RemoveAt(index);
            int i = AddKey(key);
            return i;
        }
        public void RemoveKey(int index) => list.RemoveAt(index);
        /// <summary>
        /// Does nothing in this stub, so tangents stay as given; Unity recomputes the tangents of
        /// the key at index.
        /// </summary>
        public void SmoothTangents(int index, float weight) { }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float s = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
            => new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
    }
}

// Stand-in for UnityEngine.Random: a seedable xorshift generator with Unity's helpers.
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        [Serializable]
        public struct State
        {
            internal uint s0, s1, s2, s3;
        }

        static State st;

        static Random() => InitState(Environment.TickCount);

        public static void InitState(int seed)
        {
            uint s = (uint)seed;
            st.s0 = s;
            st.s1 = s * 1812433253u + 1u;
            st.s2 = st.s1 * 1812433253u + 1u;
            st.s3 = st.s2 * 1812433253u + 1u;
        }
        [Obsolete("Deprecated. Use InitState() function or Random.state property instead.")]
        public static int seed { get => (int)st.s0; set => InitState(value); }
        public static State state { get => st; set => st = value; }

        static uint Next()
        {
            uint t = st.s0 ^ (st.s0 << 11);
            st.s0 = st.s1;
            st.s1 = st.s2;
            st.s2 = st.s3;
            st.s3 = st.s3 ^ (st.s3 >> 19) ^ t ^ (t >> 8);
            return st.s3;
        }
        static float Next01() => (Next() & 0x7FFFFF) / 8388607f;

        public static float value => Next01();
        public static float Range(float min, float max) => min + (max - min) * Next01();
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (max < min) return max + 1 + (int)(Next() % (uint)(min - max));
            return min + (int)(Next() % (uint)(max - min));
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(Next01(), 1f / 3f);
        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(Next01());
                return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
            }
        }
        public static Quaternion rotation => rotationUniform;
        public static Quaternion rotationUniform
        {
            get
            {
                float u1 = Next01(), u2 = Range(0f, 2f * Mathf.PI), u3 = Range(0f, 2f * Mathf.PI);
                float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }
        public static Color ColorHSV() => ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin = 1f, float alphaMax = 1f)
        {
            Color c = Color.HSVToRGB(Mathf.Lerp(hueMin, hueMax, Next01()), Mathf.Lerp(saturationMin, saturationMax, Next01()), Mathf.Lerp(valueMin, valueMax, Next01()), true);
            c.a = Mathf.Lerp(alphaMin, alphaMax, Next01());
            return c;
        }
    }
}

// Stand-in for UnityEngine.Time: frame time driven by EngineHost.Step.
using System.Diagnostics;

namespace UnityEngine
{
    public class Time
    {
        static float s_DeltaTime, s_UnscaledDeltaTime, s_Time, s_UnscaledTime, s_FixedTime, s_LevelLoadTime, s_Smooth, s_TimeScale = 1f;
        static int s_FrameCount;
        static Stopwatch clock = Stopwatch.StartNew();
        internal static bool inFixed;

        public static float time => inFixed ? s_FixedTime : s_Time;
        public static float deltaTime => inFixed ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledTime => s_UnscaledTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        public static float smoothDeltaTime => s_Smooth;
        public static float fixedTime => s_FixedTime;
        /// <summary>
        /// Same value as fixedTime here; in Unity it differs once timeScale is not 1.
        /// </summary>
        public static float fixedUnscaledTime => s_FixedTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float maximumParticleDeltaTime { get; set; } = 0.03f;
        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0f ? 0f : value;
        }
        public static int frameCount => s_FrameCount;
        public static int renderedFrameCount => s_FrameCount;
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
        public static float timeSinceLevelLoad => s_Time - s_LevelLoadTime;
        /// <summary>
        /// Stored only in this stub; in Unity a nonzero value fixes each frame's time step at
        /// 1/captureFramerate.
        /// </summary>
        public static float captureFramerate { get; set; }
        public static bool inFixedTimeStep => inFixed;

        internal static void BeginFrame(float dt)
        {
            if (dt < 0f) dt = 0f;
            s_FrameCount++;
            s_UnscaledDeltaTime = dt;
            s_DeltaTime = System.Math.Min(dt, maximumDeltaTime) * s_TimeScale;
            s_Smooth = s_FrameCount == 1 ? s_DeltaTime : s_Smooth + (s_DeltaTime - s_Smooth) * 0.2f;
        }
        // Fixed steps that fit into the time reached at the end of this frame.
        internal static int FixedSteps()
        {
            int n = 0;
            if (fixedDeltaTime <= 0f) return 0;
            while (s_FixedTime + fixedDeltaTime <= s_Time + s_DeltaTime + 1E-05f && n < 64)
            {
                n++;
                s_FixedTime += fixedDeltaTime;
            }
            s_FixedTime -= n * fixedDeltaTime;
            return n;
        }
        internal static void AdvanceFixed() => s_FixedTime += fixedDeltaTime;
        internal static void EndFrame()
        {
            s_Time += s_DeltaTime;
            s_UnscaledTime += s_UnscaledDeltaTime;
        }
        internal static void LevelLoaded() => s_LevelLoadTime = s_Time;
        internal static void Reset()
        {
            s_DeltaTime = s_UnscaledDeltaTime = s_Time = s_UnscaledTime = s_FixedTime = s_LevelLoadTime = s_Smooth = 0f;
            s_TimeScale = 1f;
            s_FrameCount = 0;
            fixedDeltaTime = 0.02f;
            inFixed = false;
            clock = Stopwatch.StartNew();
        }
    }
}

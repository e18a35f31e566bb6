// Stand-in for UnityEngine.Time. Time is the stand-in's own: every frame advances it by a fixed step,
// 1/Application.targetFrameRate (1/60 s when no rate is set), scaled by timeScale; realtimeSinceStartup
// is the sum of the unscaled steps (it follows the wall clock only when EngineHost runs paced frames).
// FixedUpdate runs every fixedDeltaTime of game time, as in the engine.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static float s_Time, s_DeltaTime, s_UnscaledDeltaTime, s_FixedTime;
        static double s_Realtime;
        static int s_FrameCount;
        static bool s_InFixedStep;
        static float s_FixedDeltaTime = 0.02f;
        static float s_TimeScale = 1f;
        static float s_MaximumDeltaTime = 1f / 3f;

        public static float time { get { return s_InFixedStep ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float fixedTime { get { return s_FixedTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
        public static int frameCount { get { return s_FrameCount; } }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = Math.Max(value, 0.0001f); }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(value, 0f); }
        }

        public static float maximumDeltaTime
        {
            get { return s_MaximumDeltaTime; }
            set { s_MaximumDeltaTime = value; }
        }

        internal static float FrameStep
        {
            get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f; }
        }

        internal static void BeginFrame()
        {
            float step = FrameStep;
            s_FrameCount++;
            s_UnscaledDeltaTime = step;
            s_Realtime += step;
            s_DeltaTime = Math.Min(step, s_MaximumDeltaTime) * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        // True while another fixed step fits before the frame's time; Time answers the fixed values then.
        internal static bool BeginFixedStep()
        {
            if (s_FixedTime + s_FixedDeltaTime > s_Time) return false;
            s_FixedTime += s_FixedDeltaTime;
            s_InFixedStep = true;
            return true;
        }

        internal static void EndFixedSteps() { s_InFixedStep = false; }

        internal static void Reset()
        {
            s_Time = s_DeltaTime = s_UnscaledDeltaTime = s_FixedTime = 0f;
            s_Realtime = 0;
            s_FrameCount = 0;
            s_InFixedStep = false;
            s_FixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
            s_MaximumDeltaTime = 1f / 3f;
        }
    }
}

// Stand-in for UnityEngine.Time (Unity engine): a simulated clock advanced by EngineLoop, one frame at a time (no sleeping).
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static float s_FixedTime;
        internal static float s_LevelLoadTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        // Game time since start (there is no time scale: it equals unscaledTime).
        public static float time { get { return s_InFixedStep ? s_FixedTime : s_Time; } }

        public static float unscaledTime { get { return s_Time; } }

        public static float deltaTime { get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; } }

        public static float unscaledDeltaTime { get { return s_DeltaTime; } }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        // Simulated: it advances with the frames, not with the wall clock.
        public static float realtimeSinceStartup { get { return s_Time; } }

        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }

        public static int frameCount { get { return s_FrameCount; } }

        internal static void Reset()
        {
            s_Time = 0f;
            s_DeltaTime = 0f;
            s_FixedTime = 0f;
            s_LevelLoadTime = 0f;
            s_FrameCount = 0;
            s_InFixedStep = false;
            fixedDeltaTime = 0.02f;
        }
    }
}

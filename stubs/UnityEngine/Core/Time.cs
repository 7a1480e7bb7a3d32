// Stand-in for UnityEngine.Time (Unity engine): game time advanced only by Engine.Frame, never by the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD, fixedD;
        internal static float dt, udt;
        internal static bool inFixedStep;

        public static float time => (float)(inFixedStep ? fixedD : timeD);
        public static float deltaTime => inFixedStep ? fixedDeltaTime : dt;
        public static float unscaledTime => (float)unscaledD;
        public static float unscaledDeltaTime => udt;
        /// <summary>
        /// Any value is stored here, while Unity rejects a timeScale outside 0 to 100 with an
        /// error.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = unscaledD = fixedD = 0;
            dt = udt = 0f;
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}

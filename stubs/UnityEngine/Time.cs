// Stand-in for Unity's Time: the clock advanced by EngineLoop.Step (frames of the host's chosen length, so tests are deterministic).
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow, fixedNow, levelLoaded;
        internal static bool inFixed;
        static float delta, unscaledDelta;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; private set; }

        // Inside FixedUpdate Unity reports the fixed step.
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float fixedTime => (float)fixedNow;
        public static float realtimeSinceStartup => (float)unscaledNow;
        public static float timeSinceLevelLoad => (float)(now - levelLoaded);

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDelta = seconds;
            delta = seconds * timeScale;
            now += delta;
            unscaledNow += seconds;
        }

        // Fixed steps keep up with scaled time.
        internal static bool NextFixedStep()
        {
            inFixed = fixedNow + fixedDeltaTime <= now + 1e-5;
            if (inFixed)
            {
                fixedNow += fixedDeltaTime;
            }
            return inFixed;
        }

        internal static void Reset()
        {
            now = unscaledNow = fixedNow = levelLoaded = 0;
            delta = unscaledDelta = 0f;
            frameCount = 0;
            timeScale = 1f;
            inFixed = false;
        }
    }
}

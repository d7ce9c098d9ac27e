// Stand-in for the Unity engine: Time, the clock the frame loop advances.
namespace UnityEngine
{
    public static class Time
    {
        private static double scaledTime;
        private static double unscaledTimeValue;
        private static double fixedTimeValue;
        private static float scaledDeltaTime;
        private static float unscaledDeltaTimeValue;
        private static float timeScaleValue = 1f;

        /// <summary>True during a fixed step (FixedUpdate and the physics step).</summary>
        internal static bool InFixedStep;

        /// <summary>Scaled seconds of the current frame; inside FixedUpdate, fixedDeltaTime.</summary>
        public static float deltaTime => InFixedStep ? fixedDeltaTime : scaledDeltaTime;

        public static float unscaledDeltaTime => unscaledDeltaTimeValue;

        /// <summary>Scaled seconds since start; inside FixedUpdate, fixedTime.</summary>
        public static float time => (float)timeAsDouble;

        public static double timeAsDouble => InFixedStep ? fixedTimeValue : scaledTime;

        public static float unscaledTime => (float)unscaledTimeValue;

        public static double unscaledTimeAsDouble => unscaledTimeValue;

        /// <summary>The host's unscaled clock (frames run back to back, so this is not the wall clock).</summary>
        public static float realtimeSinceStartup => (float)unscaledTimeValue;

        public static float fixedTime => (float)fixedTimeValue;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => timeScaleValue;
            set => timeScaleValue = value < 0f ? 0f : value;
        }

        internal static void BeginFrame(float frameSeconds)
        {
            frameCount++;
            unscaledDeltaTimeValue = frameSeconds;
            scaledDeltaTime = frameSeconds * timeScaleValue;
            scaledTime += scaledDeltaTime;
            unscaledTimeValue += frameSeconds;
        }

        /// <summary>Moves the fixed clock one step if it is behind the frame clock.</summary>
        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || fixedTimeValue + fixedDeltaTime > scaledTime + 1e-9)
            {
                return false;
            }
            fixedTimeValue += fixedDeltaTime;
            return true;
        }

        internal static void Reset()
        {
            scaledTime = 0;
            unscaledTimeValue = 0;
            fixedTimeValue = 0;
            scaledDeltaTime = 0f;
            unscaledDeltaTimeValue = 0f;
            timeScaleValue = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            InFixedStep = false;
        }
    }
}

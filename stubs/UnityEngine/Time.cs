// Stand-in for the Unity engine: Time, the clock the frame loop advances.
namespace UnityEngine
{
    public static class Time
    {
        private static double scaledTime;
        private static double fixedTimeValue;
        private static float scaledDeltaTime;
        private static float timeScaleValue = 1f;

        /// <summary>True during a fixed step (FixedUpdate and the physics step).</summary>
        internal static bool InFixedStep;

        /// <summary>Scaled seconds of the current frame; inside FixedUpdate, fixedDeltaTime.</summary>
        public static float deltaTime => InFixedStep ? fixedDeltaTime : scaledDeltaTime;

        /// <summary>Scaled seconds since start; inside FixedUpdate, fixedTime.</summary>
        public static float time => (float)timeAsDouble;

        public static double timeAsDouble => InFixedStep ? fixedTimeValue : scaledTime;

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
            scaledDeltaTime = frameSeconds * timeScaleValue;
            scaledTime += scaledDeltaTime;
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
            fixedTimeValue = 0;
            scaledDeltaTime = 0f;
            timeScaleValue = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            InFixedStep = false;
        }
    }
}

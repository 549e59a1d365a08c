// Engine stand-in (Unity): Time; the host advances it frame by frame.
namespace UnityEngine
{
    public static class Time
    {
        internal const double Epsilon = 1e-5;
        internal static double now, unscaledNow;
        internal static float frameDelta, unscaledFrameDelta;
        internal static bool inFixedStep;
        internal static int frame;

        // Inside FixedUpdate this is the fixed step.
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;

        public static float unscaledDeltaTime => unscaledFrameDelta;

        public static float unscaledTime => (float)unscaledNow;

        public static float fixedDeltaTime => 0.02f;

        public static float timeScale { get; set; } = 1;
    }
}

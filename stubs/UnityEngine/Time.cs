// Stand-in for Unity's UnityEngine.Time: the frame clock that PlayerLoop.RunFrame advances.
namespace UnityEngine
{
    /// <summary>
    /// Advanced only by Advance, so realtimeSinceStartup counts simulated frame seconds, unlike
    /// Unity, where it follows the real clock.
    /// </summary>
    public static class Time
    {
        private static float scale = 1f;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        public static int frameCount
        {
            get { return PlayerLoop.FrameCount; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float frameSeconds)
        {
            unscaledDeltaTime = frameSeconds;
            deltaTime = frameSeconds * scale;
            time += deltaTime;
            realtimeSinceStartup += frameSeconds;
        }

        internal static void ResetClock()
        {
            scale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            realtimeSinceStartup = 0f;
        }
    }
}

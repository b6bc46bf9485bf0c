// Stand-in for the Unity engine's Time: advanced by EngineLoop one fixed step a frame, so runs repeat.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - EngineLoop.s_levelLoadTime; } }
        /// <summary>
        /// The setter ignores its value, unlike Unity, where setting it changes the fixed physics
        /// step.
        /// </summary>
        public static float fixedDeltaTime { get { return EngineLoop.FrameTime; } set { } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float p_step)
        {
            frameCount++;
            unscaledDeltaTime = p_step;
            unscaledTime += p_step;
            deltaTime = p_step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}

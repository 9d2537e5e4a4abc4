// Stand-in for the Unity engine's Time: a fixed step per frame, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The game time one frame of the stand-in's loop takes.</summary>
        public static float fixedFrameTime = 1f / 30f;

        public static float timeScale = 1f;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static float unscaledTime { get; private set; }

        /// <summary>
        /// Frame-stepped unscaled time here; Unity gives real clock time since startup.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        /// <summary>
        /// Not reset on scene load here, unlike Unity.
        /// </summary>
        public static float timeSinceLevelLoad
        {
            get { return time; }
        }

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            unscaledDeltaTime = fixedFrameTime;
            deltaTime = fixedFrameTime * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}

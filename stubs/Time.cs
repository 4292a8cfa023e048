// Stand-in for the Unity engine's Time (not the real engine): a simulated clock advanced by the host each frame.
namespace UnityEngine
{
    /// <summary>Simulated game time; every frame adds Host.FrameDelta.</summary>
    public static class Time
    {
        internal static double now, real;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup => (float)real;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}

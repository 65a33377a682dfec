// Stand-in for Unity's UnityEngine.Time, simulated from EngineLoop.Frame's seconds (not the wall clock).
namespace UnityEngine
{
    public class Time
    {
        internal static float m_DeltaTime, m_UnscaledDeltaTime;
        internal static bool m_InFixedStep;

        public static float time { get; internal set; }
        // Inside FixedUpdate (and physics) it is fixedDeltaTime, as in Unity.
        public static float deltaTime { get { return m_InFixedStep ? fixedDeltaTime : m_DeltaTime; } }
        public static float unscaledDeltaTime { get { return m_UnscaledDeltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            time = 0; m_DeltaTime = 0; m_UnscaledDeltaTime = 0; m_InFixedStep = false;
            fixedDeltaTime = 0.02f; timeScale = 1f; realtimeSinceStartup = 0; frameCount = 0;
        }
    }
}

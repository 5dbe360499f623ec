// Part of the stand-in for Unity's engine: Time (virtual: each EngineHost.Frame advances FrameStep * timeScale).
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)EngineHost.time; } }
        public static float deltaTime { get { return EngineHost.deltaTime; } }
        public static float realtimeSinceStartup { get { return (float)EngineHost.realtime; } }
        public static float timeScale { get { return EngineHost.timeScale; } set { EngineHost.timeScale = value; } }
    }
}

// Part of the stand-in for Unity's engine: UnityEngine.SceneManagement (scenes are built by the host's registered builders).
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        EngineHost.SceneInfo Info { get { var h = handle; return EngineHost.scenes.FirstOrDefault(s => s.handle == h); } }
        public string name { get { var i = Info; return i == null ? null : i.name; } }
    }

    public static class SceneManager
    {
        static EngineHost.SceneInfo[] Loaded { get { return EngineHost.scenes.Where(x => x.handle != EngineHost.DontDestroyHandle).ToArray(); } }
        public static int sceneCount { get { return Loaded.Length; } }
        public static Scene GetSceneAt(int index) { return new Scene(Loaded[index].handle); }
        public static Scene GetActiveScene() { return new Scene(EngineHost.activeScene); }
        public static Scene GetSceneByName(string name)
        {
            var s = EngineHost.scenes.FirstOrDefault(x => x.name == name && x.handle != EngineHost.DontDestroyHandle);
            return new Scene(s == null ? 0 : s.handle);
        }
        public static bool SetActiveScene(Scene scene)
        {
            if (scene.name == null || scene.handle == EngineHost.DontDestroyHandle) return false;
            EngineHost.activeScene = scene.handle;
            return true;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineHost.QueueLoad(sceneName, -1, mode); }
        public static void LoadScene(int sceneBuildIndex) { EngineHost.QueueLoad(null, sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return EngineHost.QueueLoad(sceneName, -1, mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return EngineHost.QueueLoad(null, sceneBuildIndex, mode); }

        public static bool UnloadScene(string sceneName)
        {
            return EngineHost.Unload(EngineHost.scenes.FirstOrDefault(x => x.name == sceneName && x.handle != EngineHost.DontDestroyHandle));
        }
    }
}

// Part of the stand-in for Unity's engine: Application (paths from the environment, OpenURL/Quit as log lines).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d/ForestQuest");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Always LinuxPlayer here, whatever the machine; Unity reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static NetworkReachability internetReachability
        {
            get
            {
                // Decided only by whether UNITY_WEB_ROOT is set, unlike Unity, which checks the
                // device's network.
                return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_WEB_ROOT"))
                    ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }
        public static void OpenURL(string url) { Console.Error.WriteLine("OpenURL: " + url); }
        public static void Quit()
        {
            Console.Error.WriteLine("Application.Quit");
            EngineHost.SendQuit();
        }
    }
}

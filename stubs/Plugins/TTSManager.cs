// Stands in for TTSManager of the Android text-to-speech plug-in: speech is written to the log as
// "TTS: text". Initialize answers "0" (success) on the next frame by calling the named method on
// the named object's behaviours, as the device's engine calls back through UnitySendMessage.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class TTSManager
{
    public enum STREAM { Music }

    public class Locale
    {
        public string Name;
    }

    private static bool initialized;

    public static void Initialize(string objectName, string callbackName)
    {
        InitCallback callback = GameObject.Find(objectName).AddComponent<InitCallback>();
        callback.method = callbackName;
    }

    public static bool IsInitialized()
    {
        return initialized;
    }

    public static void Speak(string text, bool queue, STREAM stream, float volume, float pan)
    {
        Debug.Log("TTS: " + text);
    }

    public static void Stop()
    {
    }

    public static void Shutdown()
    {
        initialized = false;
    }

    /// <summary>The device's voices: a fixed pair here.</summary>
    public static List<Locale> GetAvailableLanguages()
    {
        return new List<Locale> { new Locale { Name = "en-US" }, new Locale { Name = "en-GB" } };
    }

    private class InitCallback : MonoBehaviour
    {
        public string method;

        private IEnumerator Start()
        {
            yield return null;
            initialized = true;
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                MethodInfo callback = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (callback != null)
                {
                    callback.Invoke(behaviour, new object[] { "0" });
                }
            }
            Destroy(this);
        }
    }
}

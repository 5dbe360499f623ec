// Part of the stand-in for Unity's engine: Input, fed by EngineHost.PressKey/PressPointer (a press lasts one frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }
    public enum TouchPhase { Began = 0 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static GameObject pendingPointer, pointer;
        internal static bool pointerPending, pointerDown;

        internal static void BeginFrame()
        {
            keys.Clear();
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            pointer = pendingPointer;
            pointerDown = pointerPending;
            pendingPointer = null;
            pointerPending = false;
        }
        internal static void EndFrame() { keys.Clear(); pointer = null; pointerDown = false; }
        internal static void Clear() { pendingKeys.Clear(); EndFrame(); pendingPointer = null; pointerPending = false; multiTouchEnabled = true; }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(string name)
        {
            KeyCode k;
            if (!Enum.TryParse(name, true, out k)) throw new ArgumentException("Input Key named: " + name + " is unknown");
            return GetKeyDown(k);
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && pointerDown; }
        /// <summary>
        /// This is always the screen centre here, and acceleration is always zero, where Unity
        /// reports the real pointer and device values.
        /// </summary>
        public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// A pointer press counts as one touch here, but Unity does not report mouse clicks as
        /// touches.
        /// </summary>
        public static int touchCount { get { return pointerDown ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { position = mousePosition, phase = TouchPhase.Began };
        }
    }
}

// Stand-in for UnityEngine.Input: the mouse and keys as the host sets them. "Down" and "Up" last
// for the frame that follows the change.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static Vector3 mouse;
        static bool held, down, up;
        static readonly HashSet<string> keysDown = new HashSet<string>();

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key.ToString().ToLowerInvariant()); }
        public static bool GetKeyDown(string name) { return keysDown.Contains(name.ToLowerInvariant()); }

        /// <summary>Host: moves the mouse (screen pixels) and presses or releases its button.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mouse = position;
            if (pressed && !held) down = true;
            if (!pressed && held) up = true;
            held = pressed;
        }

        /// <summary>Host: a key pressed during the next frame (a KeyCode name, or a key's own name).</summary>
        public static void PressKey(string name) { keysDown.Add(name.ToLowerInvariant()); }

        internal static void EndFrame() { down = up = false; keysDown.Clear(); }
        internal static void Reset() { EndFrame(); held = false; mouse = Vector3.zero; }
    }
}

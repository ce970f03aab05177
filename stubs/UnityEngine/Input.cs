// Stand-in for the Unity engine: input that the host's part feeds.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        R,
        Escape
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        private static readonly HashSet<string> Held = new HashSet<string>();
        private static HashSet<string> _heldBefore = new HashSet<string>();

        /// <summary>Host's part: an axis value (Horizontal, Mouse X, Mouse Y) until set again.</summary>
        public static void SetAxis(string axis, float value) => Axes[axis] = value;

        /// <summary>Host's part: a button, key (KeyCode name) or "Mouse0" held or let go.</summary>
        public static void SetHeld(string name, bool held)
        {
            if (held) Held.Add(name);
            else Held.Remove(name);
        }

        internal static void Reset()
        {
            Axes.Clear();
            Held.Clear();
            _heldBefore.Clear();
        }

        internal static void EndFrame() => _heldBefore = new HashSet<string>(Held);

        public static float GetAxis(string axis) => Axes.TryGetValue(axis, out var v) ? v : 0f;
        public static float GetAxisRaw(string axis) => GetAxis(axis);
        public static bool GetButton(string button) => Held.Contains(button);
        public static bool GetButtonDown(string button) => Held.Contains(button) && !_heldBefore.Contains(button);
        public static bool GetButtonUp(string button) => !Held.Contains(button) && _heldBefore.Contains(button);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static bool GetMouseButtonDown(int button) => GetButtonDown("Mouse" + button);
    }
}

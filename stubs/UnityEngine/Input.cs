// Stand-in for Unity's input and screen: touches, keys and the gyroscope as the host sets them.
using System.Collections.Generic;

namespace UnityEngine {
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Space = 32, Escape = 27, H = 104, R = 114, UpArrow = 273, DownArrow = 274 }

    public struct Touch {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope {
        public bool enabled { get; set; }
        public Vector3 rotationRateUnbiased { get; set; }
    }

    public class Input {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        /// <summary>The touches of this frame; the host sets them before a Step.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static Vector3 mousePosition => Vector3.zero;
        public static bool anyKeyDown => down.Count > 0;

        public static bool GetButtonDown(string buttonName) => false;
        public static bool GetButtonUp(string buttonName) => false;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>Host: the key goes down in the next frame and up in the one after.</summary>
        public static void PressKey(KeyCode key) { held.Add(key); down.Add(key); }

        internal static void EndFrame() {
            up.Clear();
            foreach (KeyCode k in down) { held.Remove(k); up.Add(k); }
            down.Clear();
        }

        internal static void Clear() {
            held.Clear(); down.Clear(); up.Clear();
            touches = new Touch[0];
            gyro.rotationRateUnbiased = Vector3.zero;
        }
    }

    public static class Screen {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}

// Stand-in for the rest of UnityEngine that the scripts touch: Application, Debug, SystemInfo,
// Handheld (vibration is written to the output log), Gizmos, assets and attributes.
using System;
using System.IO;

namespace UnityEngine {
    public static class Application {
        /// <summary>From the setting PERSISTENT_DATA_PATH, else a folder under the user's home.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string path && path.Length > 0
                ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "blind-dungeon");
    }

    public static class Debug {
        public static void Log(object message) => Engine.Log(message?.ToString());
        public static void LogError(object message) => Engine.Log("Error: " + message);
        /// <summary>
        /// Draws nothing here, unlike Unity, which shows the ray in the Scene view for the given
        /// duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo {
        /// <summary>Desktop unless the host says this is a phone.</summary>
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
    }

    public class Handheld {
        /// <summary>
        /// Passes the text vibrate to Engine.Show instead of vibrating a device as Unity does.
        /// </summary>
        public static void Vibrate() => Engine.Show("vibrate");
    }

    public static class Gizmos {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing here; Unity draws a sphere gizmo in the Scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object {
        public string text { get; internal set; }
    }

    public class Material : Object {
        public Color color { get; set; }
    }

    public sealed class Font : Object {
        public Material material { get; } = new Material();
    }

    public class Renderer : Component {
        public Material material { get; } = new Material();
        public Material sharedMaterial { get; set; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class TextMesh : Component {
        public TextAnchor anchor { get; set; }
        public Color color { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public string text { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}

namespace UnityEngine.AI {
    internal static class NavMeshAnchor { }
}

namespace UnityEngine.SceneManagement {
    internal static class SceneManagerAnchor { }
}

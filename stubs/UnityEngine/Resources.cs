// Stand-in for Unity's Resources: reads the files under src/Resources copied beside the build.
// A text file is a TextAsset, a .json file a prefab (see Prefabs), each file in a sound folder an
// AudioClip named after it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class Resources {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance) {
            string key = systemTypeInstance.Name + ":" + path;
            if (!cache.TryGetValue(key, out Object asset)) {
                asset = LoadAsset(path, systemTypeInstance);
                if (asset != null) { cache[key] = asset; }
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static T[] LoadAll<T>(string path) where T : Object {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) { return new T[0]; }
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f))))
                .Where(a => a != null).ToArray();
        }

        private static Object LoadAsset(string path, Type type) {
            string file = FindFile(path);
            if (file == null) { return null; }
            // Any file found becomes a TextAsset here, even a prefab or a sound, while Unity gives
            // a TextAsset only for text assets.
            if (type == typeof(TextAsset)) {
                return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
            }
            if (file.EndsWith(".json") && type.IsAssignableFrom(typeof(GameObject))) {
                return Prefabs.Build(File.ReadAllText(file));
            }
            if (type == typeof(AudioClip)) {
                return new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
            }
            // Load(path) gives null here for a text or sound file, whereas Unity returns that
            // asset as an Object.
            return null;
        }

        private static string FindFile(string path) {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) { return null; }
            string stem = Path.GetFileName(full);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
        }
    }
}

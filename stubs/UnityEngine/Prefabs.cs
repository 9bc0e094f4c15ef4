// Stand-in for Unity's prefab assets: builds a GameObject tree from a plain JSON file under
// Resources (objects, their components and field values). The tree stays out of the scene until
// Instantiate copies it.
//
// { "name": "X", "ui": true, "active": false, "tag": "T", "position": [x,y,z], "scale": [x,y,z],
//   "components": { "TypeName": { "field": value } }, "children": [ ... ] }
// A second component of a type takes a key such as "BoxCollider#2".
// A value "@a/b:Type" refers to the object at that path below the root ("@" alone is the root) or
// to its component of that type; a UnityEvent takes a list of ["@path:Type", "Method", argument?].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine {
    internal static class Prefabs {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Build(string json) {
            using JsonDocument doc = JsonDocument.Parse(json);
            var fieldsToSet = new List<(Component c, JsonElement fields)>();
            bool ui = doc.RootElement.TryGetProperty("ui", out JsonElement u) && u.GetBoolean();
            GameObject root = BuildObject(doc.RootElement, null, ui, fieldsToSet);
            foreach ((Component c, JsonElement fields) in fieldsToSet) {
                foreach (JsonProperty p in fields.EnumerateObject()) { Set(c, p.Name, p.Value, root); }
            }
            return root;
        }

        private static GameObject BuildObject(JsonElement e, Transform parent, bool ui, List<(Component, JsonElement)> fieldsToSet) {
            var go = new GameObject(e.GetProperty("name").GetString(), false, ui);
            if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
            if (e.TryGetProperty("tag", out JsonElement tag)) { go.tag = tag.GetString(); }
            if (e.TryGetProperty("active", out JsonElement active)) { go.SetActive(active.GetBoolean()); }
            if (e.TryGetProperty("position", out JsonElement pos)) { go.transform.localPosition = (Vector3)Convert(pos, typeof(Vector3), null); }
            if (e.TryGetProperty("scale", out JsonElement scale)) { go.transform.localScale = (Vector3)Convert(scale, typeof(Vector3), null); }
            if (e.TryGetProperty("components", out JsonElement components)) {
                foreach (JsonProperty c in components.EnumerateObject()) {
                    Type type = FindType(c.Name.Split('#')[0]);
                    Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
                    fieldsToSet.Add((component, c.Value));
                }
            }
            if (e.TryGetProperty("children", out JsonElement children)) {
                foreach (JsonElement child in children.EnumerateArray()) { BuildObject(child, go.transform, ui, fieldsToSet); }
            }
            return go;
        }

        internal static Type FindType(string name) {
            if (!types.TryGetValue(name, out Type type)) {
                var all = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name is "Assembly-CSharp" or "UnityEngine")
                    .SelectMany(a => a.GetTypes()).ToList();
                type = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name)
                    ?? throw new ArgumentException("No component type " + name);
                types[name] = type;
            }
            return type;
        }

        private static void Set(Component c, string member, JsonElement value, GameObject root) {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo field = c.GetType().GetField(member, flags);
            PropertyInfo prop = field == null ? c.GetType().GetProperty(member, flags) : null;
            Type type = field?.FieldType ?? prop?.PropertyType ?? throw new ArgumentException($"{c.GetType().Name} has no {member}");
            if (typeof(UnityEventBase).IsAssignableFrom(type)) {
                var ev = (UnityEventBase)(field != null ? field.GetValue(c) : prop.GetValue(c));
                foreach (JsonElement call in value.EnumerateArray()) {
                    var parts = call.EnumerateArray().ToArray();
                    // A number argument always becomes a float, whereas Unity stores an int
                    // argument of a persistent call as an int.
                    object argument = parts.Length > 2 ? Plain(parts[2]) : null;
                    ev.persistentCalls.Add(((Object)Resolve(parts[0].GetString(), root), parts[1].GetString(), argument));
                }
                return;
            }
            object converted = Convert(value, type, root);
            if (field != null) { field.SetValue(c, converted); } else { prop.SetValue(c, converted); }
        }

        private static object Plain(JsonElement v) => v.ValueKind switch {
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            JsonValueKind.Number => v.GetSingle(),
            _ => v.GetString(),
        };

        private static object Convert(JsonElement v, Type type, GameObject root) {
            if (v.ValueKind == JsonValueKind.Null) { return null; }
            // A reference can only point to the prefab's own objects and components, whereas a
            // Unity prefab can also point at other assets such as materials or other prefabs.
            if (typeof(Object).IsAssignableFrom(type)) { return Resolve(v.GetString(), root); }
            if (type.IsEnum) { return Enum.Parse(type, v.GetString()); }
            if (type == typeof(string)) { return v.GetString(); }
            if (type == typeof(bool)) { return v.GetBoolean(); }
            if (type == typeof(int)) { return v.GetInt32(); }
            if (type == typeof(float)) { return v.GetSingle(); }
            float[] n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
            if (type == typeof(Vector2)) { return new Vector2(n[0], n[1]); }
            if (type == typeof(Vector3)) { return new Vector3(n[0], n[1], n[2]); }
            if (type == typeof(Color)) { return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1); }
            if (type == typeof(Color32)) { return new Color32((byte)n[0], (byte)n[1], (byte)n[2], (byte)(n.Length > 3 ? n[3] : 255)); }
            // Arrays, lists and nested serializable classes fail here, or earlier while being read
            // as numbers, though Unity stores such fields in prefabs.
            throw new ArgumentException("Cannot read a prefab value of type " + type);
        }

        private static object Resolve(string reference, GameObject root) {
            string[] parts = reference.Substring(1).Split(':');
            Transform t = parts[0].Length == 0 ? root.transform : root.transform.Find(parts[0])
                ?? throw new ArgumentException("No object at " + parts[0]);
            if (parts.Length == 1) { return t.gameObject; }
            Type type = FindType(parts[1]);
            return t.gameObject.components.FirstOrDefault(type.IsInstanceOfType) ?? throw new ArgumentException($"No {parts[1]} at {parts[0]}");
        }
    }
}

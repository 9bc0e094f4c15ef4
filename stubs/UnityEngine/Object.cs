// Stand-in for Unity's object model: Object (with "fake null" once destroyed), GameObject, Component,
// Behaviour, MonoBehaviour, Transform and RectTransform. Objects live in one scene (Engine.roots);
// prefabs loaded by Resources are kept out of it until instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        internal bool dying;
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object x, Object y) {
            bool xNull = x is null || x.destroyed, yNull = y is null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);

        public static Object Instantiate(Object original) => Engine.Clone(original, null, null, null);
        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, null, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Engine.Clone(original, parent, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Clone(original, null, position, rotation);

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.ActiveObjects().SelectMany(go => go.components).OfType<T>().ToArray();

        public override string ToString() => name;
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        private bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true, false) { }

        internal GameObject(string name, bool inScene, bool rect) {
            this.name = name;
            this.inScene = inScene;
            Attach(rect ? new RectTransform() : new Transform());
            if (inScene) { Engine.roots.Add(this); }
        }

        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating only clears the flag here; Unity also calls OnDisable on the object's
        /// active scripts.
        /// </summary>
        public void SetActive(bool value) {
            if (active == value) { return; }
            active = value;
            if (value && inScene && activeInHierarchy) { Engine.Awaken(this); }
        }

        public T GetComponent<T>() {
            foreach (Component c in components) {
                if (c is T t && !c.destroyed) { return t; }
            }
            return default;
        }

        public T GetComponentInChildren<T>() {
            if (!activeInHierarchy) { return default; }
            T mine = GetComponent<T>();
            if (mine != null) { return mine; }
            foreach (Transform child in transform.children) {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) { return found; }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type) {
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (inScene && activeInHierarchy) { Engine.Awaken(component); }
            return component;
        }

        internal void Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
        }

        public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(go => go.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.ActiveObjects().Where(go => go.tag == tag).ToArray();
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component {
        /// <summary>
        /// A plain flag here, while Unity calls OnEnable or OnDisable when this changes on an
        /// active object.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken;
        internal bool started;

        public MonoBehaviour() { }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) {
            if (routine != null) { routine.done = true; }
        }
    }

    public enum Space { World, Self }

    public class Transform : Component {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Quaternion localRotation = Quaternion.identity;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        internal void SetParent(Transform newParent, bool worldPositionStays) {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentTransform is null) { Engine.roots.Remove(gameObject); } else { parentTransform.children.Remove(this); }
            parentTransform = newParent;
            if (newParent is null) {
                if (gameObject.inScene) { Engine.roots.Add(gameObject); }
            } else {
                newParent.children.Add(this);
                if (newParent.gameObject.inScene && !gameObject.inScene) { Engine.EnterScene(gameObject); }
            }
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public Vector3 position {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        internal Quaternion rotation {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        internal Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        internal Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 s = lossyScale, local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Finds a child by name or by a "a/b" path, active or not.</summary>
        public Transform Find(string n) {
            Transform current = this;
            foreach (string part in n.Split('/')) {
                current = current.children.FirstOrDefault(c => c.gameObject.name == part);
                if (current is null) { return null; }
            }
            return current;
        }

        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
            if (worldPosition != position) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }
        }

        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space relativeTo) {
            if (relativeTo == Space.Self) {
                localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            } else {
                rotation = Quaternion.AngleAxis(angle, axis) * rotation;
            }
        }
    }

    public sealed class RectTransform : Transform {
        /// <summary>
        /// Kept apart from localPosition here, while in Unity setting anchoredPosition moves the
        /// transform.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Size comes from sizeDelta alone, which matches Unity only when the anchors coincide;
        /// Unity adds the parent's size times the spread between anchorMin and anchorMax.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}

// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): buttons,
// toggles, sliders, images and texts as plain state; a button's click runs its listeners and the
// calls bound in its prefab.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public abstract class UnityEventBase {
        /// <summary>Calls bound in a prefab: a component and the name of its method (no argument or one).</summary>
        internal readonly List<(Object target, string method, object argument)> persistentCalls = new List<(Object, string, object)>();

        internal abstract UnityEventBase Copy(Func<Object, Object> remap);

        internal void InvokePersistent() {
            foreach ((Object target, string method, object argument) in persistentCalls.ToArray()) {
                if (target == null) { continue; }
                MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null,
                    argument == null ? Type.EmptyTypes : new[] { argument.GetType() }, null);
                try { m.Invoke(target, argument == null ? null : new[] { argument }); } catch (Exception e) { Engine.LogException(e); }
            }
        }
    }

    public class UnityEvent : UnityEventBase {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() {
            InvokePersistent();
            foreach (UnityAction call in listeners.ToArray()) {
                try { call(); } catch (Exception e) { Engine.LogException(e); }
            }
        }

        internal override UnityEventBase Copy(Func<Object, Object> remap) {
            var copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
            foreach (var call in persistentCalls) { copy.persistentCalls.Add((remap(call.target), call.method, call.argument)); }
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems {
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI {
    public class Selectable : UIBehaviour {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

        /// <summary>Host: a tap on the button (nothing happens when it is not interactable).</summary>
        public void Press() {
            if (interactable && enabled && gameObject.activeInHierarchy) { onClick.Invoke(); }
        }
    }

    public class Toggle : Selectable {
        public bool isOn { get; set; }
        public UnityEvent onValueChanged { get; private set; } = new UnityEvent();

        /// <summary>Host: a tap flips the toggle.</summary>
        public void Press() {
            if (!interactable || !gameObject.activeInHierarchy) { return; }
            isOn = !isOn;
            onValueChanged.Invoke();
        }
    }

    public class Slider : Selectable {
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public float value { get; set; }
        public UnityEvent onValueChanged { get; private set; } = new UnityEvent();

        /// <summary>Host: the player drags the handle to a value.</summary>
        public void Slide(float to) {
            if (!interactable || !gameObject.activeInHierarchy) { return; }
            value = Math.Clamp(to, minValue, maxValue);
            onValueChanged.Invoke();
        }
    }

    public abstract class Graphic : UIBehaviour {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public float fillAmount { get; set; } = 1;
        public FillMethod fillMethod { get; set; }
        public int fillOrigin { get; set; }
        public Type type { get; set; }
    }

    public class Text : MaskableGraphic {
        public string text { get; set; }
    }
}

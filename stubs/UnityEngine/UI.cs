// Stand-in for the Unity engine (not Unity's code): events and the UI controls that the game uses.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        // Instantiate hands a copied event its listeners on the copied objects.
        internal UnityEventBase CopyWith(Func<object, object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = calls.Select(d => Delegate.CreateDelegate(d.GetType(), map(d.Target), d.Method)).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToList()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToList()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        /// <summary>A pointer's click: a disabled or hidden button ignores it.</summary>
        public void Click() { if (enabled && gameObject.activeInHierarchy) onClick.Invoke(); }
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        /// <summary>
        /// Both are empty: neither gives the field focus, as Unity's would.
        /// </summary>
        public void Select() { }
        public void ActivateInputField() { }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();
        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
    }

    /// <summary>
    /// Has no onValueChanged event, so setting isOn runs no listener, unlike Unity's Toggle.
    /// </summary>
    public class Toggle : MonoBehaviour
    {
        bool on;
        ToggleGroup _group;
        public ToggleGroup group { get => _group; set { _group = value; value.toggles.Add(this); } }
        /// <summary>Turning one on turns off the others of its group.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                on = value;
                if (value && group != null)
                    foreach (var other in group.toggles.Where(t => t != this)) other.on = false;
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        float min, max = 1, current;
        public float minValue { get => min; set { min = value; this.value = current; } }
        /// <summary>Clamps the value again, as Unity's does.</summary>
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Math.Max(min, Math.Min(max, value)); }
    }
}

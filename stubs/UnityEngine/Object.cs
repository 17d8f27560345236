// Stand-in for the Unity engine (not Unity's code): objects, components and the scene that a frame runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

        /// <summary>
        /// Copies only public fields, and passes any value other than a Unity object or event over
        /// as it is, so a list or array is shared with the original. Unity duplicates such
        /// serialized data and also copies serialized private fields, which here keep their
        /// defaults.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original, map);
            // Field values are copied once every part exists, so that references inside the copied
            // tree point at the copy.
            foreach (var pair in map.Where(p => p.Key is Component))
                foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Wake();
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform.GetType()) { tag = original.tag };
            copy.activeSelf = original.activeSelf;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.Skip(1))
                map[component] = copy.Add(component.GetType());
            foreach (var child in original.transform.children)
                Clone(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy)) return copy;
            if (value is UnityEventBase e) return e.CopyWith(target => Remap(target, map));
            return value;
        }

        /// <summary>
        /// Acts at once, whereas Unity destroys at the end of the frame; from this call on, the
        /// object and its components compare equal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject);
                go.components.ForEach(c => c.destroyed = true);
                go.transform.parent?.children.Remove(go.transform);
                GameObject.scene.Remove(go);
            }
            obj.destroyed = true;
        }

        /// <summary>Components of type T on the objects that are active in the scene, in the order they were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Of the component types, only RectTransform is taken, in place of the Transform.</summary>
        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            Add(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            scene.Add(this);
        }

        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Add(typeof(T));
            Wake();
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Wake();
        }

        // Awake runs once, as soon as a behaviour is active in the hierarchy.
        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (var child in transform.children.ToList()) child.gameObject.Wake();
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Searches inactive children too, whereas Unity's overload without includeInactive skips
        /// them.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>Keeps the world position and rotation; parents here are never scaled.</summary>
        public void SetParent(Transform newParent)
        {
            var (worldPosition, worldRotation) = (position, rotation);
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax, anchorMax;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: neither changing it nor SetActive sends OnEnable or OnDisable, which
        /// Unity would send.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal bool stopped;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine up to its first yield now, then a step each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            coroutines.ForEach(c => c.stopped = true);
            coroutines.Clear();
        }

        internal void StepCoroutines()
        {
            foreach (var coroutine in coroutines.ToList())
                if (!coroutine.stopped) Step(coroutine);
        }

        /// <summary>
        /// The yielded value is never read, so every yield resumes on the next frame; Unity honours
        /// what is yielded, such as a nested routine or an end-of-frame wait.
        /// </summary>
        void Step(Coroutine coroutine) => Engine.Guard(() =>
        {
            if (!coroutine.routine.MoveNext()) coroutines.Remove(coroutine);
        });

        internal void Call(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) Engine.Guard(() => method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null));
        }
    }

    /// <summary>What the Unity player does between frames: the stand-in's frame step.</summary>
    public static class Engine
    {
        static readonly object[] renderTextures = { new RenderTexture(), new RenderTexture() };

        /// <summary>Runs one frame: Start where due, Update, OnRenderImage, then a step of every coroutine.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in Running().Where(b => b.started)) behaviour.Call("Update");
            // Sent to every running behaviour that has the method, always with the same two
            // textures, not only to those on a camera as in Unity.
            foreach (var behaviour in Running()) behaviour.Call("OnRenderImage", renderTextures);
            foreach (var behaviour in Running()) behaviour.StepCoroutines();
        }

        /// <summary>Destroys every object in the scene, for a fresh one.</summary>
        public static void Clear()
        {
            foreach (var go in GameObject.scene.ToList()) Object.Destroy(go);
            Time.time = 0;
        }

        // Taken at the start of a phase; a behaviour switched off during it is passed over.
        static IEnumerable<MonoBehaviour> Running() =>
            GameObject.scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(b => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy);

        // As in Unity, an exception in a script is logged and the frame goes on.
        internal static void Guard(System.Action call)
        {
            try { call(); }
            catch (Exception e) { Debug.Log(e); }
        }
    }
}

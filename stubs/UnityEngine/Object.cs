// A plain stand-in for Unity's object model, not the engine: only the members that src/, the
// example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal virtual bool Alive => true;

        // An object whose scene was unloaded compares equal to null, as Unity's objects do.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        internal override bool Alive => !destroyed;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            transform.parent = parent?.transform;
            parent?.transform.children.Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// This only flips the flag; unlike Unity, no OnEnable or OnDisable is called.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// A script added after the scene is built never gets Awake here, because Engine.Load calls
        /// Awake only once, at load. Unity calls Awake as soon as the component is added.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            return components.OfType<T>().Concat(transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()))
                .FirstOrDefault(c => c != null);
        }

        // Takes a path such as "/Character/Main Camera"; returns active objects only.
        public static GameObject Find(string path)
        {
            // A name without a slash matches only root objects here. Unity finds an active object
            // of that name at any depth.
            IEnumerable<Transform> level = Engine.objects.Where(o => o.transform.parent is null).Select(o => o.transform);
            GameObject found = null;
            foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                found = level.Select(t => t.gameObject).FirstOrDefault(o => o.name == part && o.activeSelf);
                if (found is null) return null;
                level = found.transform.children;
            }
            return found;
        }
        /// <summary>
        /// A tag that no object carries gives null here. Unity throws for a tag that is not defined
        /// in its tag settings.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Alive => !gameObject.destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool Running => Alive && enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.timers.Add(new Engine.Timer(this, methodName, Engine.time + time, 0));
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer(this, methodName, Engine.time + time, repeatRate));

        // Calls a script's own (private) message method by name, as Unity does; an exception is
        // printed and the frame goes on.
        internal void Call(string name, params object[] args)
        {
            var key = (GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m is null) return;
            try { m.Invoke(this, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Engine.Print($"{e.InnerException.GetType().Name} in {GetType().Name}.{name}: {e.InnerException.Message}"); }
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; internal set; }
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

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
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        // Turns by angle degrees about axis, given in world space.
        public void RotateAroundLocal(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponentAttribute : Attribute { public RequireComponentAttribute(Type type) { } }
}

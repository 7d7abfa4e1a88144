// A plain stand-in for Unity's player loop, scenes, time and input, not the engine: scenes are
// built in code by the builders the host registers, and every frame is one 0.02 s fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        // Lets a delay of whole frames fire on the frame it names, despite float rounding.
        const double Slack = 1e-6;
        static long frame;
        public static double time => frame * (double)Step;
        public static bool quit;
        public static readonly List<string> log = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static string pendingScene;

        internal class Timer
        {
            public readonly MonoBehaviour owner; public readonly string method; public double next; public readonly float rate;
            public Timer(MonoBehaviour owner, string method, double next, float rate) { this.owner = owner; this.method = method; this.next = next - Slack; this.rate = rate; }
        }
        class Routine { public MonoBehaviour owner; public IEnumerator it; public double wake; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Starts over at time 0 with the named scene, as a fresh run of the game does.
        public static void Boot(string scene)
        {
            frame = 0;
            quit = false;
            log.Clear();
            Load(scene);
        }

        public static void Print(string line)
        {
            line = $"{time,6:0.00} {line}";
            log.Add(line);
            Console.WriteLine(line);
        }

        internal static IEnumerable<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>())
            .Where(c => !(c is Behaviour b) || b.enabled).ToList();

        public static void Frame()
        {
            frame++;
            var scripts = Active<MonoBehaviour>();
            foreach (var s in scripts.Where(s => !s.started)) { s.started = true; s.Call("Start"); }
            foreach (var s in scripts.Where(s => s.Running)) s.Call("FixedUpdate");
            Triggers();
            foreach (var s in scripts.Where(s => s.Running)) s.Call("Update");
            foreach (var r in routines.ToList())
                if (!r.owner.Alive || r.owner.Running && time >= r.wake && !Advance(r)) routines.Remove(r);
            foreach (var t in timers.ToList())
            {
                if (!t.owner.Alive || time < t.next) continue;
                if (t.owner.Running) t.owner.Call(t.method);
                if (t.rate > 0) t.next += t.rate; else timers.Remove(t);
            }
            Input.EndFrame();
            if (pendingScene != null) Load(pendingScene);
        }

        static void Load(string name)
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            routines.Clear();
            timers.Clear();
            touching.Clear();
            pendingScene = null;
            Print($"scene {name} loaded");
            scenes[name]();
            foreach (var s in Active<MonoBehaviour>()) s.Call("Awake");
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it)
        {
            var r = new Routine { owner = owner, it = it };
            if (Advance(r)) routines.Add(r);
        }

        // Runs a coroutine to its next yield; false once it has ended (or thrown, which is printed).
        static bool Advance(Routine r)
        {
            try
            {
                if (!r.it.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Print($"{e.GetType().Name} in {r.owner.GetType().Name} coroutine: {e.Message}");
                return false;
            }
            r.wake = r.it.Current is WaitForSeconds w ? time + w.seconds - Slack : time + Step / 2;
            return true;
        }

        // OnTriggerEnter and OnTriggerExit go to both objects when a CharacterController starts or
        // stops overlapping an enabled trigger collider.
        static void Triggers()
        {
            var colliders = Active<Collider>();
            var now = new HashSet<(Collider, Collider)>(
                from cc in colliders.OfType<CharacterController>()
                from t in colliders
                where t.isTrigger && cc.bounds.Intersects(t.bounds)
                select ((Collider)cc, t));
            foreach (var p in now.Except(touching)) Send(p, "OnTriggerEnter");
            foreach (var p in touching.Except(now)) Send(p, "OnTriggerExit");
            touching = now;
        }

        static void Send((Collider cc, Collider trigger) p, string message)
        {
            foreach (var s in p.trigger.gameObject.components.OfType<MonoBehaviour>().Where(s => s.Running)) s.Call(message, p.cc);
            foreach (var s in p.cc.gameObject.components.OfType<MonoBehaviour>().Where(s => s.Running)) s.Call(message, p.trigger);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at 0.02 here; in Unity it is the measured length of each frame.
        /// </summary>
        public static float deltaTime => Engine.Step;
        public static float fixedDeltaTime => Engine.Step;
    }

    public enum KeyCode { Return, Space, Escape, LeftShift, E, X, Z }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        /// <summary>
        /// Only Jump exists here, mapped to Space, and any other name gives false. Unity throws for
        /// a button that is not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string button) => button == "Jump" && GetKeyDown(KeyCode.Space);
        /// <summary>
        /// An unknown axis gives 0 here, where Unity throws. Values also come back exactly as set,
        /// with none of Unity's smoothing of keyboard axes.
        /// </summary>
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out float v) ? v : 0f;

        public static void Press(KeyCode key) => down.Add(key);
        public static void Hold(KeyCode key, bool value) { if (value) held.Add(key); else held.Remove(key); }
        public static void SetAxis(string axis, float value) => axes[axis] = value;
        internal static void EndFrame()
        {
            down.Clear();
            axes.Remove("Mouse X");
            axes.Remove("Mouse Y");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene changes at the end of this frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

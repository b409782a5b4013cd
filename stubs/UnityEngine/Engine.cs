// Stand-in for the Unity engine, written for this project's scripts: the frame loop, plain box physics, coroutines,
// time, input, random numbers, the log and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in: it registers scenes, runs frames, releases keys and reads what was played and logged.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        const float Gravity = 9.81f;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int startFrame;
            public float wakeAt;
            public bool done;
        }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object target, float at)> doomed = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frame;
        internal static string sceneToLoad;
        internal static KeyCode released;
        internal static float time, unscaledTime;

        /// <summary>What the speaker played and the log printed, in order, until the host clears it.</summary>
        public static readonly List<string> Output = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static string SceneName { get; private set; }

        /// <summary>Every scene object not destroyed, active or not; prefabs are no scene objects.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => g.alive);
        internal static IEnumerable<GameObject> Live => SceneObjects.Where(g => g.activeInHierarchy);

        public static void Register(string scene, Action build) => scenes[scene] = build;
        public static GameObject Find(string name) => SceneObjects.FirstOrDefault(g => g.name == name);

        /// <summary>Takes an object and its children out of the scene, to serve as a prefab for Instantiate.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (var child in prefab.transform.children) MakePrefab(child.gameObject);
        }

        /// <summary>Releases a key: GetKeyUp of that key and anyKey are true for the next frame.</summary>
        public static void Release(KeyCode key) => released = key;

        public static void Reset()
        {
            ClearScene();
            Output.Clear();
            sceneToLoad = null;
            released = KeyCode.None;
            time = unscaledTime = 0;
            Time.timeScale = 1;
            QuitRequested = false;
        }

        /// <summary>Runs one frame; returns true when the frame loaded a scene.</summary>
        public static bool Frame()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            unscaledTime += FrameTime;

            var fresh = Behaviours().Where(b => !b.started).ToList();
            // Unity calls Awake as soon as an object is created or its scene loaded; here Awake
            // waits for the start of the next frame and runs just before Start.
            foreach (var b in fresh.Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (var b in fresh)
            {
                b.started = true;
                Send(b, "Start");
            }
            Physics();
            foreach (var b in Behaviours().Where(b => b.started).ToList())
            {
                if (b.alive && b.gameObject.activeInHierarchy) Send(b, "Update");
            }
            foreach (var r in routines.ToList())
            {
                if (!r.done && r.startFrame < frame && time >= r.wakeAt && r.owner.alive && r.owner.gameObject.activeInHierarchy) Step(r);
            }
            routines.RemoveAll(r => r.done || !r.owner.alive);
            released = KeyCode.None;

            foreach (var d in doomed.Where(d => d.at <= time).ToList())
            {
                doomed.Remove(d);
                Kill(d.target);
            }
            objects.RemoveAll(g => !g.alive);
            if (sceneToLoad == null) return false;

            SceneName = sceneToLoad;
            sceneToLoad = null;
            objects.ForEach(Kill);
            ClearScene();
            scenes[SceneName]();
            return true;
        }

        static void ClearScene()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
        }

        internal static void Add(GameObject go) => objects.Add(go);
        internal static void Destroy(Object target, float delay) => doomed.Add((target, time + delay));

        static void Kill(Object target)
        {
            target.destroyed = true;
            if (target is GameObject go) go.transform.children.ForEach(c => Kill(c.gameObject));
        }

        static IEnumerable<MonoBehaviour> Behaviours() => Live.SelectMany(g => g.components.OfType<MonoBehaviour>());

        // Calls a message by name, whatever its access; like the engine, an exception is logged and the frame goes on.
        static void Send(MonoBehaviour target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out var method)) messages[key] = method = target.GetType().GetMethod(message, Object.AnyInstance);
            try
            {
                method?.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Output.Add($"error: {target.GetType().Name}.{message}: {e.InnerException}");
            }
        }

        static void Physics()
        {
            var colliders = Live.SelectMany(g => g.components.OfType<Collider>()).ToList();
            foreach (var body in Live.SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                var own = body.GetComponent<Collider>();
                if (own is not null && colliders.Any(c => !c.isTrigger && c.gameObject != body.gameObject && c.Overlaps(own)))
                {
                    body.velocity = Vector3.zero;
                }
                else
                {
                    body.velocity += new Vector3(0, -Gravity * Time.deltaTime, 0);
                    body.transform.position += body.velocity * Time.deltaTime;
                }
            }

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    // Unity sends trigger messages only when one of the pair has a Rigidbody; here
                    // any overlapping pair on two objects meets as long as one of them is a
                    // trigger.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b)) now.Add((a, b));
                }
            }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList()) Meet(a, b, "OnTriggerEnter");
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1.alive && p.Item2.alive).ToList()) Meet(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Meet(Collider a, Collider b, string message)
        {
            foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, b);
            foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, a);
        }

        // A coroutine runs at once up to its first yield; WaitForSeconds waits in scaled time, anything else one frame.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body, startFrame = frame };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) r.done = true;
                else r.wakeAt = r.body.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            }
            catch (Exception e)
            {
                r.done = true;
                Output.Add($"error: {r.owner.GetType().Name} coroutine: {e}");
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var r in routines.Where(r => ReferenceEquals(r.owner, owner))) r.done = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>
    /// Only these keys exist here, and their numbers differ from Unity's, where Space is 32.
    /// </summary>
    public enum KeyCode { None, Space, W, A, S, D, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        /// <summary>
        /// Unity's anyKey is true while any key is held down; here it is true only in the frame
        /// after Engine.Release, like GetKeyUp.
        /// </summary>
        public static bool anyKey => Engine.released != KeyCode.None;
        public static bool GetKeyUp(KeyCode key) => key != KeyCode.None && key == Engine.released;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
    }

    public static class Debug
    {
        /// <summary>
        /// Unity writes the message to its console; here it goes into Engine.Output with a log:
        /// prefix, so Host prints it on the next screen.
        /// </summary>
        public static void Log(object message) => Engine.Output.Add("log: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Unity closes the player; here this only sets Engine.QuitRequested, which ends
        /// Host.Main's loop.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame every scene object is destroyed and the named scene is built.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}

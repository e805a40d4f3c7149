// Stand-in for the Unity player loop: the host (the example, the tests) builds objects in code,
// registers its scenes here and runs the frames. Not a Unity API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class World
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        // Scene-building code by name, for SceneManager.LoadScene.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string sceneToLoad;
        static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // One frame: Awake for what the host made since the last one, then Start, FixedUpdate, the
        // physics step, Update and the coroutines that are due; then destroyed objects go and a
        // scene that LoadScene asked for is loaded.
        public static void Step()
        {
            frame++;
            Time.deltaTime = Time.fixedDeltaTime;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken)) Awake(b);
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                if (Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours) Send(b, "FixedUpdate");
            Physics2D.Step();
            foreach (MonoBehaviour b in behaviours) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && !c.owner.gameObject.destroyed && c.frame < frame && Time.time >= c.resumeAt - 1e-4f) Resume(c);
            }
            coroutines.RemoveAll(c => c.done || c.owner.gameObject.destroyed);
            objects.RemoveAll(o => o.destroyed);
            Input.buttonDown = -1;
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                Clear();
                scenes[name]();
            }
        }

        // Runs frames for that many seconds.
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += Time.fixedDeltaTime) Step();
        }

        // Destroys every object and starts the level's clock again.
        public static void Clear()
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            Physics2D.contacts.Clear();
            sceneToLoad = null;
            Time.timeSinceLevelLoad = 0;
        }

        internal static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Send(b, "Awake", true);
        }

        static bool Live(MonoBehaviour b) => b.enabled && !b.gameObject.destroyed;

        // Messages reach private methods too, and only enabled behaviours of live objects.
        internal static void Send(MonoBehaviour b, string message, bool evenDisabled = false, params object[] args)
        {
            if (!evenDisabled && !Live(b)) return;
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
                messages[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        // Runs the body at once up to its first yield.
        internal static Coroutine Start(Coroutine c)
        {
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.frame = frame;
            c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }
    }
}

// Stand-in of the engine's own part of running a frame (callbacks, coroutines, physics, scene
// loads), for the host program that plays the game here; not engine API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float step = 0.02f;
        public static readonly List<GameObject> scene = new List<GameObject>();
        public static HashSet<string> keys = new HashSet<string>();
        // Builds the named scene; set by the host.
        public static Action<string> build;
        public static string sceneName;
        internal static string nextScene;
        public static bool quitAsked;
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int wake)> routines = new List<(MonoBehaviour, IEnumerator, int)>();
        static int frame;

        // One frame of one fixed step, in the engine's order.
        public static void Step()
        {
            frame++;
            Each("FixedUpdate");
            Physics2D.Simulate(step);
            Each("Update");
            foreach (var r in routines.ToList().Where(r => r.wake <= frame))
            {
                routines.Remove(r);
                if (scene.Contains(r.owner.gameObject)) Resume(r.owner, r.routine);
            }
            destroyed.ForEach(Remove);
            destroyed.Clear();
            if (nextScene != null) Load(nextScene);
        }

        // All objects of the current scene are destroyed and the host builds the named one.
        public static void Load(string name)
        {
            All<MonoBehaviour>().ForEach(b => Call(b, "OnDestroy"));
            scene.Clear();
            routines.Clear();
            Physics2D.contacts.Clear();
            sceneName = name;
            nextScene = null;
            build(name);
        }

        // Takes an object and all below it out of the scene; a prefab is kept this way.
        public static void Remove(GameObject obj) => scene.RemoveAll(obj.Tree().ToList().Contains);

        // Calls a method by name, private ones too, as the engine calls its callbacks; null when there is none.
        public static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(target, args);

        internal static List<T> All<T>() => scene.SelectMany(g => g.components.OfType<T>()).ToList();

        internal static void Send(GameObject target, string method, object arg)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>()) Call(b, method, arg);
        }

        // Runs a coroutine to its next yield; a WaitForSeconds holds it for that much simulated time.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                int frames = routine.Current is WaitForSeconds wait ? (int)Math.Ceiling(wait.seconds / step - 0.001) : 1;
                routines.Add((owner, routine, frame + frames));
            }
        }

        // Start runs first on every behaviour that has not started, new ones included.
        static void Each(string method)
        {
            for (List<MonoBehaviour> fresh; (fresh = All<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0;)
            {
                foreach (var b in fresh)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in All<MonoBehaviour>()) Call(b, method);
        }
    }
}

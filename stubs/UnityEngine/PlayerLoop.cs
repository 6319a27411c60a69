// Stand-in for UnityEngine (the player loop): the host calls RunFrame once per frame; it runs Start, Update, Invoke timers,
// LateUpdate and pending Destroy calls, and advances Time. Message methods are found by reflection (private and inherited).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly object sync = new object();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> methods = new ConcurrentDictionary<(Type, string, int), MethodInfo>();

        class Timer
        {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        public static IEnumerable<GameObject> RootObjects
        {
            get
            {
                lock (sync) return roots.FindAll(g => !g.destroyed);
            }
        }

        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            MonoBehaviour[] list;
            lock (sync) list = behaviours.ToArray();
            foreach (var b in list)
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var b in list)
                if (Runs(b) && b.started) Send(b, "Update");
            RunTimers();
            foreach (var b in list)
                if (Runs(b) && b.started) Send(b, "LateUpdate");
            RunDestroys();
        }

        public static void Broadcast(string message, params object[] args)
        {
            MonoBehaviour[] list;
            lock (sync) list = behaviours.ToArray();
            foreach (var b in list)
                if (Runs(b)) Send(b, message, args);
        }

        public static void Reset()
        {
            lock (sync)
            {
                foreach (var g in roots) MarkDestroyed(g);
                roots.Clear();
                behaviours.Clear();
                destroys.Clear();
                timers.Clear();
            }
            lock (Camera.all) Camera.all.Clear();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            SceneManagement.SceneManager.loadedScenes.Clear();
            Application.quitRequested = false;
        }

        static void MarkDestroyed(GameObject g)
        {
            foreach (var c in g.Comps()) c.destroyed = true;
            g.destroyed = true;
            foreach (var child in g.transform.Kids()) MarkDestroyed(child.go);
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabledState && b.go.live;

        internal static void AddRoot(GameObject g)
        {
            lock (sync)
                if (!roots.Contains(g)) roots.Add(g);
        }

        internal static void RemoveRoot(GameObject g)
        {
            lock (sync) roots.Remove(g);
        }

        internal static void Register(MonoBehaviour b)
        {
            lock (sync) behaviours.Add(b);
        }

        internal static void Unregister(MonoBehaviour b)
        {
            lock (sync)
            {
                behaviours.Remove(b);
                timers.RemoveAll(t => t.target == (object)b);
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            lock (sync) destroys.Add((obj, Time.timeD + Math.Max(0f, t)));
        }

        static void RunDestroys()
        {
            List<Object> due = new List<Object>();
            lock (sync)
            {
                destroys.RemoveAll(d =>
                {
                    if (d.due > Time.timeD + 1e-9) return false;
                    due.Add(d.obj);
                    return true;
                });
            }
            foreach (var o in due)
            {
                if (o is GameObject g && g.isAsset) continue;
                o.DestroyNow();
            }
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time)
        {
            lock (sync) timers.Add(new Timer { target = b, method = method, due = Time.timeD + time });
        }

        static void RunTimers()
        {
            List<Timer> due;
            lock (sync)
            {
                due = timers.FindAll(t => t.due <= Time.timeD + 1e-9);
                due.Sort((a, b) => a.due.CompareTo(b.due));
                timers.RemoveAll(due.Contains);
            }
            foreach (var t in due)
                if (!t.target.destroyed) Send(t.target, t.method);
        }

        // Calls a message method by name, private or inherited; exceptions are logged as Unity does and the loop goes on.
        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            var m = methods.GetOrAdd((b.GetType(), name, args.Length), key =>
            {
                for (var t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == key.Item2 && mi.GetParameters().Length == key.Item3) return mi;
                return null;
            });
            if (m == null) return;
            try
            {
                // The return value is dropped. A Start or other message declared as IEnumerator
                // never runs its body here. Unity starts such a message as a coroutine.
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}

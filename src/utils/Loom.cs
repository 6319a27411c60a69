using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace utils
{
    /// <summary>
    /// Hands actions between threads. InvokeMain queues an action for the main thread, from any
    /// thread, and Loom's Update runs the queue. InvokeAsync runs actions in the order given on one
    /// background thread, so two never overlap.
    /// </summary>
    public class Loom : MonoBehaviour
    {
        private static Loom _instance;
        // Static, so actions queued before Instance() are kept.
        private static List<Action> _mainActions = new List<Action>();
        private static readonly object _mainLock = new object();
        private static readonly Queue<Action> _asyncActions = new Queue<Action>();

        static Loom()
        {
            new Thread(RunAsync) { IsBackground = true, Name = "Loom" }.Start();
        }

        public static Loom Instance()
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("Loom");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<Loom>();
            }
            return _instance;
        }

        public static void InvokeMain(Action action)
        {
            lock (_mainLock)
            {
                _mainActions.Add(action);
            }
        }

        public static void InvokeAsync(Action action)
        {
            lock (_asyncActions)
            {
                _asyncActions.Enqueue(action);
                Monitor.Pulse(_asyncActions);
            }
        }

        private static void RunAsync()
        {
            while (true)
            {
                Action action;
                lock (_asyncActions)
                {
                    while (_asyncActions.Count == 0)
                    {
                        Monitor.Wait(_asyncActions);
                    }
                    action = _asyncActions.Dequeue();
                }
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private void Update()
        {
            List<Action> actions;
            lock (_mainLock)
            {
                actions = _mainActions;
                _mainActions = new List<Action>();
            }
            foreach (Action action in actions)
            {
                action();
            }
        }
    }
}

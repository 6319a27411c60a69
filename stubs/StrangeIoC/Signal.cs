// Stand-in for StrangeIoC signals (strange.extensions.signal.impl): listeners run in the order added, a once-listener
// is dropped after its first dispatch, and the same listener is not added twice.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    /// <summary>
    /// Each signal keeps one list in adding order, with a parallel once flag, and Take copies it
    /// before any listener runs. A once-listener added before a regular one therefore runs first
    /// here, while StrangeIoC runs all regular listeners before the once-listeners.
    /// </summary>
    public abstract class BaseSignal<TCallback> where TCallback : Delegate
    {
        private readonly List<TCallback> listeners = new List<TCallback>();
        private readonly List<bool> once = new List<bool>();

        protected void Add(TCallback callback, bool isOnce)
        {
            lock (listeners)
            {
                if (!listeners.Contains(callback))
                {
                    listeners.Add(callback);
                    once.Add(isOnce);
                }
            }
        }

        protected void Remove(TCallback callback)
        {
            lock (listeners)
            {
                int i = listeners.IndexOf(callback);
                if (i >= 0)
                {
                    listeners.RemoveAt(i);
                    once.RemoveAt(i);
                }
            }
        }

        // The listeners to call for one dispatch; once-listeners are dropped here.
        protected TCallback[] Take()
        {
            lock (listeners)
            {
                TCallback[] taken = listeners.ToArray();
                for (int i = listeners.Count - 1; i >= 0; i--)
                {
                    if (once[i])
                    {
                        listeners.RemoveAt(i);
                        once.RemoveAt(i);
                    }
                }
                return taken;
            }
        }
    }

    public class Signal : BaseSignal<Action>
    {
        public void AddListener(Action callback)
        {
            Add(callback, false);
        }

        public void AddOnce(Action callback)
        {
            Add(callback, true);
        }

        public void RemoveListener(Action callback)
        {
            Remove(callback);
        }

        public void Dispatch()
        {
            foreach (Action callback in Take())
            {
                callback();
            }
        }
    }

    public class Signal<T> : BaseSignal<Action<T>>
    {
        public void AddListener(Action<T> callback)
        {
            Add(callback, false);
        }

        public void Dispatch(T value)
        {
            foreach (Action<T> callback in Take())
            {
                callback(value);
            }
        }
    }
}

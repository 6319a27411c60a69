// Stand-in for FairyGUI (tweens): GTweener values run over the engine's frames (scaled Time.deltaTime, as FairyGUI
// does by default), driven by a hidden GameObject's StageEngine.Update; ease, delay, completion callbacks and Kill.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Only four ease types exist in this stub, unlike FairyGUI's own EaseType, which also has the
    /// sine, cubic, quart, quint, expo, circ, elastic, bounce and custom eases.
    /// </summary>
    public enum EaseType
    {
        Linear,
        QuadOut,
        BackIn,
        BackOut
    }

    public class GTweener
    {
        internal GObject target;
        internal double startA, startB, endA, endB;
        internal Action<double, double> apply;
        internal float duration, delay, elapsed;
        EaseType _ease = EaseType.QuadOut;
        GTweenCallback _onComplete;
        GTweenCallback1 _onComplete1;

        public GTweener SetEase(EaseType value)
        {
            _ease = value;
            return this;
        }

        public GTweener SetDelay(float value)
        {
            delay = value;
            return this;
        }

        public GTweener OnComplete(GTweenCallback callback)
        {
            _onComplete = callback;
            return this;
        }

        public GTweener OnComplete(GTweenCallback1 callback)
        {
            _onComplete1 = callback;
            return this;
        }

        static double Ease(EaseType ease, double t)
        {
            const double s = 1.70158;
            switch (ease)
            {
                case EaseType.Linear: return t;
                case EaseType.BackIn: return t * t * ((s + 1) * t - s);
                case EaseType.BackOut: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                default: return -t * (t - 2);
            }
        }

        // Advances by dt; false once finished (a disposed target ends it without completing).
        internal bool Step(float dt)
        {
            if (target != null && target._disposed)
                return false;
            elapsed += dt;
            float t = elapsed - delay;
            if (t < 0)
                return true;
            double p = duration <= 0 ? 1 : Math.Min(1, t / duration), e = Ease(_ease, p);
            apply(startA + (endA - startA) * e, startB + (endB - startB) * e);
            if (p < 1)
                return true;
            try
            {
                _onComplete?.Invoke();
                _onComplete1?.Invoke(this);
            }
            catch (Exception ex)
            {
                Debug.LogWarning("FairyGUI: error in complete callback > " + ex);
            }
            return false;
        }
    }

    public static class GTween
    {
        static readonly List<GTweener> tweens = new List<GTweener>();

        internal static GTweener To(GObject target, double a, double b, double endA, double endB, float duration, Action<double, double> apply)
        {
            var t = new GTweener { target = target, startA = a, startB = b, endA = endA, endB = endB, duration = duration, apply = apply };
            StageEngine.Ensure();
            lock (tweens)
                tweens.Add(t);
            return t;
        }

        // Stops the target's tweens without completing them.
        public static void Kill(object target)
        {
            lock (tweens)
                tweens.RemoveAll(t => ReferenceEquals(t.target, target));
        }

        internal static void Clear()
        {
            lock (tweens)
                tweens.Clear();
        }

        internal static void Update(float dt)
        {
            GTweener[] list;
            lock (tweens)
                list = tweens.ToArray();
            foreach (var t in list)
                if (!t.Step(dt))
                    lock (tweens)
                        tweens.Remove(t);
        }
    }

    public class StageEngine : MonoBehaviour
    {
        static GameObject _go;

        internal static void Ensure()
        {
            lock (GObject.sync)
                if (_go == null)
                {
                    // A new engine (first use, or after PlayerLoop.Reset) drops the tweens of the old one.
                    GTween.Clear();
                    _go = new GameObject("Stage");
                    _go.AddComponent<StageEngine>();
                }
        }

        void Update()
        {
            GTween.Update(Time.deltaTime);
        }
    }
}

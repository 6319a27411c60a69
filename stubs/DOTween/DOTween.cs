// Stand-in for DOTween (DG.Tweening): the Transform tweens, sequences and callbacks the scripts use, played over the
// engine's frames in scaled time by a MonoBehaviour on a GameObject of its own.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these two eases exist in this stub; DOTween's Ease defines many more, such as Linear.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        OutBack
    }

    public abstract class Tween
    {
        internal Transform target;
        internal bool done;
        internal float duration;
        private float delay;
        private float elapsed;
        private TweenCallback onComplete;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetDelay(float seconds)
        {
            delay = seconds;
            return this;
        }

        // Plays the tween at t seconds after its delay; true once it has reached its end.
        internal abstract bool Goto(float t, bool callbacks);

        internal void Step(float deltaTime)
        {
            if ((object)target != null && target == null)
            {
                done = true;
                return;
            }
            elapsed += deltaTime;
            if (elapsed >= delay && Goto(elapsed - delay, true))
            {
                Finish();
            }
        }

        // Jumps to the end and fires OnComplete; a sequence's own callbacks are skipped, as DOTween's Complete does.
        internal void Complete()
        {
            Goto(float.MaxValue, false);
            Finish();
        }

        private void Finish()
        {
            done = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3 endValue;
        private Ease ease = Ease.OutQuad;
        private bool started;
        private Vector3 startValue;

        internal Tweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            TweenRunner.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        internal override bool Goto(float t, bool callbacks)
        {
            if (!started)
            {
                started = true;
                startValue = getter();
            }
            float p = duration > 0 ? Math.Min(t / duration, 1f) : 1f;
            setter(startValue + (endValue - startValue) * Eased(p));
            return p >= 1f;
        }

        private float Eased(float p)
        {
            if (ease == Ease.OutBack)
            {
                const float s = 1.70158f;
                float q = p - 1f;
                return 1f + q * q * ((s + 1f) * q + s);
            }
            return p * (2f - p);
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();
        private readonly List<TweenCallback> callbacks = new List<TweenCallback>();
        private readonly List<float> starts = new List<float>();
        private int next;

        internal Sequence()
        {
            TweenRunner.Add(this);
        }

        public Sequence Append(Tween tween)
        {
            TweenRunner.Remove(tween);
            // Here a sequence takes its first appended tween's target, so DOComplete on that
            // transform finishes the whole sequence. In DOTween a sequence has no target unless
            // SetTarget is called.
            if ((object)target == null)
            {
                target = tween.target;
            }
            AddStep(tween, null);
            duration += tween.duration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            AddStep(null, callback);
            return this;
        }

        private void AddStep(Tween tween, TweenCallback callback)
        {
            tweens.Add(tween);
            callbacks.Add(callback);
            starts.Add(duration);
        }

        internal override bool Goto(float t, bool callbacks)
        {
            for (; next < starts.Count && starts[next] <= t; next++)
            {
                if (tweens[next] != null)
                {
                    // A nested tween here never runs its own OnComplete, because Goto does not
                    // reach Finish. DOTween does fire the callbacks of tweens nested in a
                    // sequence.
                    if (!tweens[next].Goto(t - starts[next], callbacks))
                    {
                        return false;
                    }
                }
                else if (callbacks)
                {
                    this.callbacks[next]();
                }
            }
            return next == starts.Count;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v.y;
                target.localPosition = p;
            }, new Vector3(0f, endValue, 0f), duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.position, v =>
            {
                Vector3 p = target.position;
                p.y = v.y;
                target.position = p;
            }, new Vector3(0f, endValue, 0f), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        // Completes every running tween of this transform at once.
        public static void DOComplete(this Transform target)
        {
            // Unlike DOTween's DOComplete, which returns how many tweens it completed, this
            // returns nothing.
            foreach (Tween tween in TweenRunner.Running())
            {
                if (!tween.done && ReferenceEquals(tween.target, target))
                {
                    tween.Complete();
                }
            }
            TweenRunner.Sweep();
        }
    }

    // Plays the running tweens in its Update with the scaled Time.deltaTime; made on the first tween.
    internal class TweenRunner : MonoBehaviour
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static TweenRunner runner;

        internal static void Add(Tween tween)
        {
            lock (tweens)
            {
                if (runner == null)
                {
                    tweens.Clear();
                    runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                }
                tweens.Add(tween);
            }
        }

        internal static void Remove(Tween tween)
        {
            lock (tweens)
            {
                tweens.Remove(tween);
            }
        }

        internal static Tween[] Running()
        {
            lock (tweens)
            {
                return tweens.ToArray();
            }
        }

        internal static void Sweep()
        {
            lock (tweens)
            {
                tweens.RemoveAll(t => t.done);
            }
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween tween in Running())
            {
                if (!tween.done)
                {
                    tween.Step(deltaTime);
                }
            }
            Sweep();
        }
    }
}

// Stand-in for DOTween: tweens, sequences, eases and loops, advanced on the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    /// <summary>
    /// Only these eases exist in this stub; DOTween offers more, such as the Expo, Circ and Bounce
    /// families.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, OutQuad, InOutQuad, OutCubic, InOutCubic, OutBack, OutElastic }

    /// <summary>
    /// Only Yoyo exists here, while DOTween also has Restart and Incremental.
    /// </summary>
    public enum LoopType { Yoyo }

    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal int loops = 1, born = Time.frameCount;
        internal bool yoyo, started, begun, killed;
        internal Ease ease;
        internal Action onStart, onComplete;

        internal abstract bool TargetGone { get; }

        // p is the eased fraction of one pass.
        internal abstract void Apply(float p);

        internal void Goto(float t)
        {
            Apply(Eval(ease, duration > 0 ? Math.Clamp(t / duration, 0f, 1f) : 1f));
        }

        // One frame of a top-level tween; false once it has finished.
        internal bool Step(float dt)
        {
            if (TargetGone)
            {
                return false;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return true;
            }
            if (!started)
            {
                started = true;
                onStart?.Invoke();
            }
            var t = elapsed - delay;
            var done = duration <= 0 || (loops >= 0 && t >= duration * loops);
            var loop = done ? Math.Max(loops, 1) - 1 : (int)(t / duration);
            var local = done ? duration : t - loop * duration;
            Goto(yoyo && loop % 2 == 1 ? duration - local : local);
            if (done && !killed)
            {
                onComplete?.Invoke();
            }
            return !done;
        }

        static float Eval(Ease e, float t)
        {
            const float back = 1.70158f;
            switch (e)
            {
                case Ease.InSine: return 1 - MathF.Cos(t * MathF.PI / 2);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - MathF.Pow(-2 * t + 2, 2) / 2;
                case Ease.OutCubic: return 1 - MathF.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - MathF.Pow(-2 * t + 2, 3) / 2;
                case Ease.OutBack: return 1 + (back + 1) * MathF.Pow(t - 1, 3) + back * MathF.Pow(t - 1, 2);
                case Ease.OutElastic:
                    return t <= 0 || t >= 1 ? t : MathF.Pow(2, -10 * t) * MathF.Sin((t * 10 - 0.75f) * 2 * MathF.PI / 3) + 1;
                default: return t;
            }
        }
    }

    public sealed class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<V4> get;
        readonly Action<V4> set;
        readonly bool angles;
        internal bool relative;
        V4 start, end;

        internal Tweener(UnityEngine.Object target, Func<V4> get, Action<V4> set, V4 end, float duration, bool angles = false)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
            this.angles = angles;
            ease = Ease.OutQuad;
            DOTween.Add(this);
        }

        internal override bool TargetGone => target == null;

        // Jumps to the given value now and tweens back to the current one.
        internal void Flip()
        {
            var now = get();
            set(end);
            end = now;
        }

        internal override void Apply(float p)
        {
            if (!begun)
            {
                begun = true;
                start = get();
                // Plain rotations take the shorter way round.
                end = relative ? start + end : angles ? start + Wrap(end - start) : end;
            }
            set(V4.Lerp(start, end, p));
        }

        static V4 Wrap(V4 d)
        {
            static float W(float a) => ((a % 360 + 540) % 360) - 180;
            return new V4(W(d.X), W(d.Y), W(d.Z), 0);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, Action call)> items = new List<(float, Tween, Action)>();
        float last, now = -1;

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        public Sequence Append(Tween t) => Place(duration, t, null, t.duration);

        public Sequence Join(Tween t) => Place(last, t, null, t.duration);

        public Sequence Insert(float at, Tween t) => Place(at, t, null, t.duration);

        public Sequence AppendInterval(float interval) => Place(duration, null, null, interval);

        public Sequence AppendCallback(Action call) => Place(duration, null, call, 0);

        Sequence Place(float at, Tween t, Action call, float length)
        {
            if (t != null)
            {
                DOTween.Remove(t);
            }
            items.Add((at, t, call));
            last = at;
            duration = Math.Max(duration, at + length);
            return this;
        }

        internal override bool TargetGone => items.Any(i => i.tween != null && i.tween.TargetGone);

        internal override void Apply(float p)
        {
            var was = now;
            now = Math.Clamp(p, 0f, 1f) * duration;
            var forward = now >= was;
            var order = items.OrderBy(i => i.at);
            foreach (var (at, tween, call) in forward ? order : order.Reverse())
            {
                if (call != null && forward && was < at && at <= now)
                {
                    call();
                }
                else if (tween != null && (forward ? at <= now && at + tween.duration >= was
                                                   : tween.begun && at <= was && at + tween.duration >= now))
                {
                    // A nested tween is driven through Goto alone, so in this stub its OnStart and
                    // OnComplete never run and its loops are cut to one pass, unlike DOTween,
                    // which plays a nested tween's callbacks and finite loops.
                    tween.Goto(now - at);
                }
                if (killed)
                {
                    return;
                }
            }
            begun = true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        static Updater updater;

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween t)
        {
            if (updater == null)
            {
                // The updater's object went with the last scene; so did its tweens.
                active.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<Updater>();
            }
            active.Add(t);
        }

        internal static void Remove(Tween t) => active.Remove(t);

        sealed class Updater : MonoBehaviour
        {
            void Update()
            {
                // A tween waits a frame, so a sequence made in Awake is filled in Start before it runs.
                foreach (var t in active.ToArray())
                {
                    if (!t.killed && t.born != Time.frameCount && !t.Step(Time.deltaTime))
                    {
                        t.killed = true;
                    }
                }
                active.RemoveAll(t => t.killed);
            }
        }
    }
}

// Stand-in for DOTween's Tween, Tweener and Sequence: values that move over time, advanced by DOTween's frame driver.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;
        public object id;
        internal object target;
        internal bool isBackwards;
        /// <summary>
        /// Only these two callbacks are kept. DOTween also offers OnStart, OnPlay, OnPause,
        /// OnStepComplete, OnKill and others, which have no field here.
        /// </summary>
        internal TweenCallback onUpdate, onComplete;

        internal float duration, delay, elapsedDelay, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f, period;
        internal bool autoKill = true, isIndependentUpdate;
        internal bool active = true, playing = true, started, completed;
        internal Sequence parent;

        // Captures the start values (once, when the tween first runs).
        internal abstract void Startup();
        // Shows the tween at linear progress t (0..1) of loop number loop.
        internal abstract void ApplyLoop(float t, int loop);

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        // One frame of the tween's own clock.
        internal void Advance(float dt)
        {
            if (!isBackwards && elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            Goto(position + (isBackwards ? -dt : dt));
        }

        // Moves the tween to a position (seconds, loops included), firing its callbacks.
        internal void Goto(float to)
        {
            if (!active) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            float full = FullDuration;
            float from = position;
            bool done = false, rewound = false;
            if (duration <= 0f && loops < 0) to = 0f;
            if (to >= full) { to = full; done = from < full || !completed; }
            if (to <= 0f && isBackwards) { to = 0f; rewound = from > 0f; }
            position = to;

            int loop;
            float local;
            if (duration <= 0f) { loop = Math.Max(0, loops - 1); local = 1f; }
            else if (to >= full) { loop = loops - 1; local = 1f; }
            else
            {
                loop = (int)(to / duration);
                local = (to - loop * duration) / duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = 1f - local;
            ApplyLoop(local, loop);

            if (onUpdate != null) onUpdate();
            if (!active) return; // killed by its own OnUpdate
            if (done)
            {
                completed = true;
                playing = false;
                if (onComplete != null) onComplete();
                if (autoKill && parent == null) Kill();
            }
            else completed = position >= full;
            if (rewound) playing = false;
        }

        // Kill, going to the end first (firing OnComplete) when complete is set.
        internal void KillTween(bool complete)
        {
            if (complete && active && loops >= 0) Goto(FullDuration);
            Kill();
        }

        internal void Kill()
        {
            if (!active) return;
            active = false;
            playing = false;
            Sequence seq = this as Sequence;
            if (seq != null) seq.KillChildren();
        }
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply; // shows the eased progress (0..1, beyond for overshooting eases)

        internal override void Startup()
        {
            if (startup != null) startup();
        }

        internal override void ApplyLoop(float t, int loop)
        {
            apply(EaseCurve.Evaluate(ease, t, overshoot, period));
        }

        // A tweener between two values of T, read by getter and written by setter.
        internal static Tweener Make<T>(Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, object target)
        {
            Tweener tw = new Tweener();
            T start = default(T);
            tw.startup = () => start = getter();
            tw.apply = e => setter(lerp(start, endValue, e));
            tw.duration = duration;
            tw.target = target;
            DOTween.Add(tw);
            return tw;
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Entry
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Entry> entries = new List<Entry>();
        float lastTime = -1f, lastStart;
        int lastLoop = -1;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal Sequence Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                at += t.delay;
                t.delay = 0f;
                t.parent = this;
                t.playing = true;
                if (t.loops < 0) t.loops = 1;
                lastStart = at;
            }
            entries.Add(new Entry { start = at, tween = t, callback = cb });
            float end = at + (t != null ? t.FullDuration : 0f);
            if (end > duration) duration = end;
            return this;
        }

        internal float LastStart { get { return lastStart; } }

        internal override void Startup() { }

        internal override void ApplyLoop(float t, int loop)
        {
            float time = EaseCurve.Evaluate(ease, t, overshoot, period) * duration;
            if (loop != lastLoop) { lastLoop = loop; lastTime = -1f; }
            foreach (Entry e in entries.ToArray())
            {
                if (e.tween == null)
                {
                    if (e.callback != null && lastTime < e.start && time >= e.start) e.callback();
                    continue;
                }
                if (!e.tween.active || (time < e.start && !e.tween.started)) continue;
                float local = Math.Max(0f, Math.Min(time - e.start, e.tween.FullDuration));
                if (!e.tween.started || local != e.tween.position) e.tween.Goto(local);
            }
            lastTime = time;
        }

        internal void KillChildren()
        {
            foreach (Entry e in entries)
                if (e.tween != null) e.tween.Kill();
        }
    }
}

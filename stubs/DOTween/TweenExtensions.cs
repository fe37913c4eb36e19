// Stand-in for DOTween's settings and control extensions (SetEase, OnComplete, Kill, Play, sequences' Append, ...).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // loops -1 repeats for ever (the tween never completes); 0 counts as 1.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t.started) return t;
            t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started) t.delay = delay;
            return t;
        }

        // true: the tween runs on unscaled time, unaffected by Time.timeScale.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        // The target that DOTween.Kill(target) and DOKill find the tween by.
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        // Orients a path tween's target along the path, looking lookAhead (0..1 of the path) ahead.
        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            // A tweener that is not a path tween is returned unchanged. In DOTween this overload
            // exists only on path tweens.
            PathTweener p = t as PathTweener;
            if (p != null) p.lookAhead = lookAhead;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Add(s.duration, t, null);
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            return s.Add(s.LastStart, t, null);
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            return s.Add(atPosition, t, null);
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            return s.Add(s.duration, null, callback);
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            return s.Add(atPosition, null, callback);
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null && t.parent == null) t.KillTween(complete);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && !(t.completed && !t.isBackwards)) t.playing = true;
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            t.isBackwards = false;
            t.Play();
        }

        public static void PlayBackwards(this Tween t)
        {
            t.isBackwards = true;
            if (t.active && t.position > 0f) t.playing = true;
        }

        // Back to the start (start values kept from the first run) and playing again.
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (!t.active) return;
            t.isBackwards = false;
            if (includeDelay) t.elapsedDelay = 0f;
            t.completed = false;
            if (t.started) t.Goto(0f);
            t.playing = true;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.active && t.playing;
        }

        public static bool IsComplete(this Tween t)
        {
            return t.active && t.completed;
        }
    }
}

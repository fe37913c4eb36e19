// Stand-in for DG.Tweening.DOTween: creates tweens and runs them each frame from a hidden MonoBehaviour.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static float timeScale = 1f;

        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                // The old driver is gone with the world it ran in (the player ended or was reset): so are its tweens.
                foreach (Tween old in tweens) old.active = false;
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweener.Make(() => getter(), x => setter(x), endValue, duration, (a, b, t) => a + (b - a) * t, null);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Tweener.Make(() => getter(), x => setter(x), endValue, duration, Vector3.LerpUnclamped, null);
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        // Kills the tweens whose target or id is targetOrId; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.parent == null && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)))
                {
                    t.KillTween(complete);
                    n++;
                }
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.parent == null) { t.KillTween(complete); n++; }
            }
            tweens.RemoveAll(t => !t.active);
            return n;
        }

        // One frame for every tween: scaled time unless a tween runs independent of Time.timeScale.
        internal static void Step()
        {
            float scaled = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || !t.playing) continue;
                if (t.target is UnityEngine.Object && (UnityEngine.Object)t.target == null)
                {
                    t.Kill(); // the target was destroyed
                    continue;
                }
                try
                {
                    t.Advance((t.isIndependentUpdate ? unscaled : scaled) * t.timeScale * timeScale);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween failed and was killed: " + e);
                    t.Kill();
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    // The hidden driver on "[DOTween]" (kept across scene loads): the frame loop calls its Update.
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Step(); }
    }
}

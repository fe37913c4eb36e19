// Stand-in for GoKitLite: a small tween engine that moves transforms to a point over time, chained with next(), run by the frame loop.
using System.Collections.Generic;
using UnityEngine;

public enum EaseType { Linear }

public class GoKitLite : MonoBehaviour
{
    public enum TweenType { Position }

    public class Tween
    {
        internal Transform transform;
        internal float duration, elapsed;
        internal Vector3 start, target;
        internal bool isLocal, started;
        internal EaseType easeType;
        internal Tween nextTween;

        public Tween setEaseType(EaseType easeType)
        {
            this.easeType = easeType;
            return this;
        }

        // Queues a tween of the same transform to run when this one ends; keepEaseType copies this one's ease.
        public Tween next(TweenType tweenType, float duration, Vector3 targetVector, bool isLocal, bool keepEaseType)
        {
            nextTween = new Tween { transform = transform, duration = duration, target = targetVector, isLocal = isLocal };
            if (keepEaseType) nextTween.easeType = easeType;
            return nextTween;
        }

        internal Vector3 Position
        {
            get { return isLocal ? transform.localPosition : transform.position; }
            set { if (isLocal) transform.localPosition = value; else transform.position = value; }
        }
    }

    static GoKitLite _instance;
    readonly List<Tween> tweens = new List<Tween>();

    public static GoKitLite instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("GoKitLite");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<GoKitLite>();
            }
            return _instance;
        }
    }

    public Tween positionTo(Transform trans, float duration, Vector3 targetPosition, bool isLocalPosition)
    {
        Tween t = new Tween { transform = trans, duration = duration, target = targetPosition, isLocal = isLocalPosition };
        tweens.Add(t);
        return t;
    }

    // Stops the transform's tweens (and what is queued after them); bringToCompletion puts it at the current tween's end.
    public void stopTweenForTransform(Transform trans, bool bringToCompletion)
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            if (tweens[i].transform != trans) continue;
            if (bringToCompletion) tweens[i].Position = tweens[i].target;
            tweens.RemoveAt(i);
        }
    }

    void Update()
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            Tween t = tweens[i];
            if (t.transform == null) { tweens.RemoveAt(i); continue; }
            if (!t.started) { t.started = true; t.start = t.Position; }
            t.elapsed += Time.deltaTime;
            float k = t.duration > 0f ? Mathf.Clamp01(t.elapsed / t.duration) : 1f;
            t.Position = Vector3.LerpUnclamped(t.start, t.target, k);
            if (k < 1f) continue;
            tweens.RemoveAt(i);
            if (t.nextTween != null) tweens.Add(t.nextTween);
        }
    }
}

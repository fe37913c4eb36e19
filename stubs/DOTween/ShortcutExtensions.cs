// Stand-in for DOTween's shortcut extensions on Unity objects (DOMove, DOPath, DOShakePosition, DOFade, DOKill, ...).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly Func<float, float, float, float> LerpF = (a, b, t) => a + (b - a) * t;
        static readonly Func<Vector3, Vector3, float, Vector3> LerpV = Vector3.LerpUnclamped;

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        static Tweener Vec(Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping, object target)
        {
            return Tweener.Make(get, v => set(Snap(v, snapping)), end, duration, LerpV, target);
        }

        static Tweener Axis(Func<Vector3> get, Action<Vector3> set, int axis, float end, float duration, bool snapping, object target)
        {
            return Tweener.Make(() => get()[axis], x =>
            {
                Vector3 v = get();
                v[axis] = snapping ? (float)Math.Round(x) : x;
                set(v);
            }, end, duration, LerpF, target);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(() => target.position, v => target.position = v, endValue, duration, snapping, target);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(() => target.position, v => target.position = v, 0, endValue, duration, snapping, target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(() => target.position, v => target.position = v, 1, endValue, duration, snapping, target);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(() => target.position, v => target.position = v, 2, endValue, duration, snapping, target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(() => target.localPosition, v => target.localPosition = v, endValue, duration, snapping, target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(() => target.localPosition, v => target.localPosition = v, 1, endValue, duration, snapping, target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(() => target.localScale, v => target.localScale = v, endValue, duration, false, target);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener tw = new Tweener();
            Quaternion q0 = Quaternion.identity;
            tw.startup = () => q0 = target.localRotation;
            // Fast: the shortest way to the end rotation; LocalAxisAdd: turns by endValue about the local axes.
            tw.apply = e => target.localRotation = mode == RotateMode.LocalAxisAdd
                ? q0 * Quaternion.Euler(endValue * e)
                : Quaternion.SlerpUnclamped(q0, Quaternion.Euler(endValue), e);
            return Init(tw, duration, target);
        }

        // Moves along the waypoints, starting from the current position.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // gizmoColor is ignored here; in DOTween it only sets the colour of the path drawn in
            // the editor.
            PathTweener tw = new PathTweener();
            tw.startup = () => tw.Build(target.position, path, pathType, resolution);
            tw.apply = e =>
            {
                target.position = tw.PointAt(e);
                if (tw.lookAhead >= 0f && pathMode != PathMode.Ignore)
                {
                    Vector3 dir = tw.Direction(e);
                    if (dir.sqrMagnitude > 1e-10f) target.rotation = Quaternion.LookRotation(dir);
                }
            };
            return Init(tw, duration, target);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        // Shakes localPosition through random points (vibrato per second), shrinking when fadeOut; ends where it began.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // The randomness argument is never read here, while DOTween uses it (in degrees) to
            // vary the direction of each shake; here every point is an independent random offset
            // within strength on each axis.
            Tweener tw = new Tweener();
            Vector3 start = Vector3.zero;
            Vector3[] points = null;
            tw.startup = () =>
            {
                start = target.localPosition;
                int n = Math.Max(2, (int)(vibrato * duration) + 1);
                points = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                {
                    float k = fadeOut ? 1f - (float)i / n : 1f;
                    points[i] = new Vector3(Rand() * strength.x, Rand() * strength.y, Rand() * strength.z) * k;
                }
            };
            tw.apply = e =>
            {
                float x = Math.Max(0f, Math.Min(1f, e)) * (points.Length - 1);
                int i = Math.Min((int)x, points.Length - 2);
                target.localPosition = Snap(start + Vector3.LerpUnclamped(points[i], points[i + 1], x - i), snapping);
            };
            tw.ease = Ease.Linear;
            return Init(tw, duration, target);
        }

        static readonly System.Random random = new System.Random();

        static float Rand()
        {
            return (float)(random.NextDouble() * 2 - 1);
        }

        static Tweener Init(Tweener tw, float duration, object target)
        {
            tw.duration = duration;
            tw.target = target;
            DOTween.Add(tw);
            return tw;
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return Tweener.Make(() => target.fieldOfView, x => target.fieldOfView = x, endValue, duration, LerpF, target);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return Tweener.Make(() => target.orthographicSize, x => target.orthographicSize = x, endValue, duration, LerpF, target);
        }

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            Tweener tw = DOShakePosition(target.transform, duration, strength, vibrato, randomness, false, fadeOut);
            tw.target = target;
            return tw;
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Tweener.Make(() => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, LerpF, target);
        }

        // Kills the tweens on this component; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}

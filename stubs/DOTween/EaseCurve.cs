// Stand-in for DOTween's ease equations: maps a tween's linear progress 0..1 to its eased progress.
using System;

namespace DG.Tweening
{
    internal static class EaseCurve
    {
        // The "In" curve of each family, in the order of the Ease enum (Sine .. Bounce).
        static float In(int family, float t, float overshoot, float period)
        {
            switch (family)
            {
                case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case 7:
                    {
                        if (t <= 0f || t >= 1f) return t;
                        float p = period > 0f ? period : 0.3f;
                        return -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - p / 4) * 2 * Math.PI / p));
                    }
                case 8: return t * t * ((overshoot + 1) * t - overshoot);
                default: return 1f - OutBounce(1f - t);
            }
        }

        static float OutBounce(float t)
        {
            const float k = 7.5625f;
            if (t < 1f / 2.75f) return k * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return k * t * t + 0.984375f;
        }

        // Flash: goes back and forth between start (0) and end (1) as many times as the overshoot
        // says (rounded, at least once); an even count ends at the start.
        static float Flash(float t, float overshoot)
        {
            int n = Math.Max(1, (int)Math.Round(overshoot));
            float x = t * n;
            int seg = Math.Min((int)x, n - 1);
            float f = x - seg;
            return seg % 2 == 0 ? f : 1f - f;
        }

        internal static float Evaluate(Ease ease, float t, float overshoot, float period)
        {
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            if (ease == Ease.Linear) return t;
            if (ease >= Ease.Flash) return Flash(t, overshoot);
            int index = (int)ease - (int)Ease.InSine;
            int family = index / 3;
            switch (index % 3)
            {
                case 0: return In(family, t, overshoot, period);
                case 1: return 1f - In(family, 1f - t, overshoot, period);
                default:
                    return t < 0.5f ? In(family, t * 2f, overshoot, period) / 2f
                                    : 1f - In(family, 2f - t * 2f, overshoot, period) / 2f;
            }
        }
    }
}

// Stand-in for DOTween (DG.Tweening): the Ease values the app uses and their curves (Penner's equations).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// This stub lacks the library's Circ, Elastic and Flash eases, so a value cast from a number
    /// may name a different curve than it would in DOTween.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    internal static class EaseCurves
    {
        /// <summary>
        /// Fixed in this stub; DOTween also uses 1.70158 by default but lets a tween pass its own
        /// overshoot for the Back eases.
        /// </summary>
        private const float Overshoot = 1.70158f;

        // t runs 0..1; the result is 0 at 0 and 1 at 1 (Back overshoots in between).
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutBack:
                {
                    float s = Overshoot * 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2f * t)) : 0.5f * OutBounce(2f * t - 1f) + 0.5f;
                default: return t;
            }
        }

        private static float In(float t, int power)
        {
            return (float)Math.Pow(t, power);
        }

        private static float Out(float t, int power)
        {
            return 1f - (float)Math.Pow(1f - t, power);
        }

        private static float InOut(float t, int power)
        {
            return t < 0.5f ? 0.5f * (float)Math.Pow(2f * t, power) : 1f - 0.5f * (float)Math.Pow(2f - 2f * t, power);
        }

        private static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}

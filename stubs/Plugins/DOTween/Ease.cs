// Stand-in for DOTween's Ease enum and its easing curves (the standard Penner formulas).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// This stub lists only the Sine, Quad, Cubic, Quart, Quint, Expo and Circ curves; DOTween's
    /// Ease also has Back, Elastic, Bounce, Flash and custom-curve values, which are missing here.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc
    }

    /// <summary>Maps linear progress t (0..1) to eased progress.</summary>
    static class Easing
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InQuad: return In(t, 2);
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
                case Ease.InExpo: return (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? (1f - (float)Math.Sqrt(1 - 4 * t * t)) / 2f
                        : ((float)Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1f) / 2f;
                default: return Out(t, 2); // Unset and OutQuad: DOTween's default ease.
            }
        }

        static float In(float t, int power)
        {
            return (float)Math.Pow(t, power);
        }

        static float Out(float t, int power)
        {
            return 1f - (float)Math.Pow(1 - t, power);
        }

        static float InOut(float t, int power)
        {
            return t < 0.5f
                ? (float)Math.Pow(2, power - 1) * (float)Math.Pow(t, power)
                : 1f - (float)Math.Pow(-2 * t + 2, power) / 2f;
        }
    }
}

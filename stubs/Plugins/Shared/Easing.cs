// Stand-in helper shared by the DOTween and iTween stand-ins: Robert Penner's easing equations,
// written from their published formulas; t runs from 0 to 1.
using System;

namespace PluginsShared
{
    internal enum EaseKind
    {
        Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
    }

    internal static partial class Easing
    {
        const float Back = 1.70158f;

        public static float Evaluate(EaseKind kind, float t)
        {
            switch (kind)
            {
                case EaseKind.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case EaseKind.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case EaseKind.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case EaseKind.InQuad: return t * t;
                case EaseKind.OutQuad: return -t * (t - 2f);
                case EaseKind.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case EaseKind.InCubic: return t * t * t;
                case EaseKind.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
                case EaseKind.InOutCubic: { if (t < 0.5f) return 4f * t * t * t; float u = 2f * t - 2f; return 0.5f * u * u * u + 1f; }
                case EaseKind.InQuart: return t * t * t * t;
                case EaseKind.OutQuart: { float u = t - 1f; return 1f - u * u * u * u; }
                case EaseKind.InOutQuart: { if (t < 0.5f) return 8f * t * t * t * t; float u = t - 1f; return 1f - 8f * u * u * u * u; }
                case EaseKind.InQuint: return t * t * t * t * t;
                case EaseKind.OutQuint: { float u = t - 1f; return 1f + u * u * u * u * u; }
                case EaseKind.InOutQuint: { if (t < 0.5f) return 16f * t * t * t * t * t; float u = t - 1f; return 1f + 16f * u * u * u * u * u; }
                case EaseKind.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case EaseKind.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case EaseKind.InOutExpo:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case EaseKind.InCirc: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case EaseKind.OutCirc: { float u = t - 1f; return (float)Math.Sqrt(Math.Max(0f, 1f - u * u)); }
                case EaseKind.InOutCirc:
                    if (t < 0.5f) return 0.5f * (1f - (float)Math.Sqrt(Math.Max(0f, 1f - 4f * t * t)));
                    { float u = 2f * t - 2f; return 0.5f * ((float)Math.Sqrt(Math.Max(0f, 1f - u * u)) + 1f); }
                case EaseKind.InElastic: return Elastic(t, 0.3f, true);
                case EaseKind.OutElastic: return Elastic(t, 0.3f, false);
                case EaseKind.InOutElastic:
                    return t < 0.5f ? 0.5f * Elastic(2f * t, 0.45f, true) : 0.5f + 0.5f * Elastic(2f * t - 1f, 0.45f, false);
                case EaseKind.InBack: return t * t * ((Back + 1f) * t - Back);
                case EaseKind.OutBack: { float u = t - 1f; return u * u * ((Back + 1f) * u + Back) + 1f; }
                case EaseKind.InOutBack:
                    {
                        float s = Back * 1.525f, u = 2f * t;
                        if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
                        u -= 2f;
                        return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                    }
                case EaseKind.InBounce: return 1f - OutBounce(1f - t);
                case EaseKind.OutBounce: return OutBounce(t);
                case EaseKind.InOutBounce: return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2f * t)) : 0.5f * OutBounce(2f * t - 1f) + 0.5f;
                default: return t;
            }
        }

        static float Elastic(float t, float period, bool isIn)
        {
            if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
            float s = period / 4f;
            if (isIn)
            {
                float u = t - 1f;
                return -(float)(Math.Pow(2, 10 * u) * Math.Sin((u - s) * 2 * Math.PI / period));
            }
            return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - s) * 2 * Math.PI / period)) + 1f;
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}

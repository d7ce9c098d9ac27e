// Stand-in for DOTween (DG.Tweening): the Ease and LoopType enums and the easing curves behind them.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Easing curves. Unset means the default ease (OutQuad).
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
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce
    }

    /// <summary>
    /// How a looping tween begins each new loop: from the start again, back and forth, or adding
    /// the change of one loop to the end reached by the previous.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>
    /// The easing functions: each maps the time fraction t (0..1) to a progress value that is 0 at
    /// t = 0 and 1 at t = 1 (Back and Elastic overshoot in between).
    /// </summary>
    internal static class EaseCurves
    {
        internal const Ease DefaultEase = Ease.OutQuad;

        private const float BackOvershoot = 1.70158f;
        private const float HalfPi = (float)(Math.PI / 2.0);
        private const float Pi = (float)Math.PI;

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
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - MathF.Cos(t * HalfPi);
                case Ease.OutSine:
                    return MathF.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return -(MathF.Cos(Pi * t) - 1f) / 2f;
                case Ease.InQuad:
                    return InPower(t, 2);
                case Ease.Unset:
                case Ease.OutQuad:
                    return OutPower(t, 2);
                case Ease.InOutQuad:
                    return InOutPower(t, 2);
                case Ease.InCubic:
                    return InPower(t, 3);
                case Ease.OutCubic:
                    return OutPower(t, 3);
                case Ease.InOutCubic:
                    return InOutPower(t, 3);
                case Ease.InQuart:
                    return InPower(t, 4);
                case Ease.OutQuart:
                    return OutPower(t, 4);
                case Ease.InOutQuart:
                    return InOutPower(t, 4);
                case Ease.InQuint:
                    return InPower(t, 5);
                case Ease.OutQuint:
                    return OutPower(t, 5);
                case Ease.InOutQuint:
                    return InOutPower(t, 5);
                case Ease.InExpo:
                    return MathF.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo:
                    return 1f - MathF.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    return t < 0.5f
                        ? MathF.Pow(2f, 20f * t - 10f) / 2f
                        : (2f - MathF.Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InCirc:
                    return 1f - MathF.Sqrt(1f - t * t);
                case Ease.OutCirc:
                    return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f
                        : (MathF.Sqrt(1f - (-2f * t + 2f) * (-2f * t + 2f)) + 1f) / 2f;
                case Ease.InElastic:
                    return -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((10f * t - 10.75f) * (2f * Pi / 3f));
                case Ease.OutElastic:
                    return MathF.Pow(2f, -10f * t) * MathF.Sin((10f * t - 0.75f) * (2f * Pi / 3f)) + 1f;
                case Ease.InOutElastic:
                {
                    float period = 2f * Pi / 4.5f;
                    return t < 0.5f
                        ? -(MathF.Pow(2f, 20f * t - 10f) * MathF.Sin((20f * t - 11.125f) * period)) / 2f
                        : MathF.Pow(2f, -20f * t + 10f) * MathF.Sin((20f * t - 11.125f) * period) / 2f + 1f;
                }
                case Ease.InBack:
                    return (BackOvershoot + 1f) * t * t * t - BackOvershoot * t * t;
                case Ease.OutBack:
                {
                    float u = t - 1f;
                    return 1f + (BackOvershoot + 1f) * u * u * u + BackOvershoot * u * u;
                }
                case Ease.InOutBack:
                {
                    float overshoot = BackOvershoot * 1.525f;
                    if (t < 0.5f)
                    {
                        float u = 2f * t;
                        return u * u * ((overshoot + 1f) * u - overshoot) / 2f;
                    }
                    float v = 2f * t - 2f;
                    return (v * v * ((overshoot + 1f) * v + overshoot) + 2f) / 2f;
                }
                case Ease.InBounce:
                    return 1f - OutBounce(1f - t);
                case Ease.OutBounce:
                    return OutBounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f
                        ? (1f - OutBounce(1f - 2f * t)) / 2f
                        : (1f + OutBounce(2f * t - 1f)) / 2f;
                default:
                    return t;
            }
        }

        private static float InPower(float t, int power)
        {
            return MathF.Pow(t, power);
        }

        private static float OutPower(float t, int power)
        {
            return 1f - MathF.Pow(1f - t, power);
        }

        private static float InOutPower(float t, int power)
        {
            return t < 0.5f
                ? MathF.Pow(2f, power - 1) * MathF.Pow(t, power)
                : 1f - MathF.Pow(-2f * t + 2f, power) / 2f;
        }

        private static float OutBounce(float t)
        {
            const float strength = 7.5625f;
            const float width = 2.75f;

            if (t < 1f / width)
            {
                return strength * t * t;
            }
            if (t < 2f / width)
            {
                t -= 1.5f / width;
                return strength * t * t + 0.75f;
            }
            if (t < 2.5f / width)
            {
                t -= 2.25f / width;
                return strength * t * t + 0.9375f;
            }
            t -= 2.625f / width;
            return strength * t * t + 0.984375f;
        }
    }
}

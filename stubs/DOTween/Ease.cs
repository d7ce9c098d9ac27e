// Stand-in for DOTween (DG.Tweening): the Ease and LoopType enums and the easing curves behind them.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Easing curves.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutSine,
        InOutSine,
        OutQuad,
        InBack,
        InOutBack
    }

    /// <summary>
    /// How a looping tween begins each new loop: from the start again, or back and forth.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// The easing functions: each maps the time fraction t (0..1) to a progress value that is 0 at
    /// t = 0 and 1 at t = 1 (Back overshoots in between).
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
                case Ease.OutSine:
                    return MathF.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return -(MathF.Cos(Pi * t) - 1f) / 2f;
                case Ease.OutQuad:
                    return 1f - MathF.Pow(1f - t, 2);
                case Ease.InBack:
                    return (BackOvershoot + 1f) * t * t * t - BackOvershoot * t * t;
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
                default:
                    return t;
            }
        }
    }
}

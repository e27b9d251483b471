// Stand-in for DOTween's Ease enum and its curves (Penner's equations).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's Ease also has Flash, InFlash, OutFlash and InOutFlash, which this stub lacks.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    static class EaseCurve
    {
        /// Eases come in threes (In, Out, InOut) of one "In" curve; Unset acts as the default OutQuad.
        internal static float eval(Ease e, float t)
        {
            if (e == Ease.Linear) return t;
            if (e == Ease.Unset) e = Ease.OutQuad;
            int fam = ((int)e - 2) / 3, kind = ((int)e - 2) % 3;
            if (kind == 0) return fin(fam, t);
            if (kind == 1) return 1 - fin(fam, 1 - t);
            // InOutBack mirrors InBack with the same overshoot here, whereas DOTween's InOutBack
            // multiplies the overshoot by 1.525.
            return t < 0.5f ? fin(fam, 2 * t) / 2 : 1 - fin(fam, 2 - 2 * t) / 2;
        }

        static float fin(int fam, float t)
        {
            const float s = 1.70158f;
            switch (fam)
            {
                case 0: return 1 - MathF.Cos(t * MathF.PI / 2);
                case 1: case 2: case 3: case 4: return MathF.Pow(t, fam + 1);
                case 5: return t == 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
                case 6: return 1 - MathF.Sqrt(1 - t * t);
                case 7: return t == 0 || t == 1 ? t : -MathF.Pow(2, 10 * (t - 1)) * MathF.Sin((t - 1.075f) * 2 * MathF.PI / 0.3f);
                case 8: return t * t * ((s + 1) * t - s);
                default: return 1 - outBounce(1 - t);
            }
        }

        static float outBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}

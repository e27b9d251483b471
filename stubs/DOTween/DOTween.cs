// Stand-in for DOTween's static DOTween class: To for float, Vector2, Vector3 and Color, and Sequence().
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        { return make<float, FloatOptions>(getter, setter, endValue, duration, (a, b, r) => a + (b - a) * r); }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        { return make<Vector2, VectorOptions>(getter, setter, endValue, duration, (a, b, r) => a + (b - a) * r); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        { return make<Vector3, VectorOptions>(getter, setter, endValue, duration, (a, b, r) => a + (b - a) * r); }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        { return make<Color, ColorOptions>(getter, setter, endValue, duration, (a, b, r) => a + (b - a) * r); }

        public static Sequence Sequence() { return new Sequence(); }

        internal static TweenerCore<T, T, O> make<T, O>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp) where O : struct
        {
            return new TweenerCore<T, T, O> { getter = getter, setter = setter, endValue = endValue, duration = duration, lerp = lerp };
        }
    }
}

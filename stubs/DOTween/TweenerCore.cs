// Stand-in for DOTween's DG.Tweening.Core (TweenerCore, DOGetter, DOSetter) and DG.Tweening.Plugins.Options.
using System;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// A tween of one value through a getter and a setter; the start value is read when it starts.
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T1 startValue;
        internal T2 endValue;
        internal Func<T1, T2, float, T1> lerp;

        internal override void startup() { startValue = getter(); }
        internal override void apply(float ratio) { setter(lerp(startValue, endValue, ratio)); }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
}

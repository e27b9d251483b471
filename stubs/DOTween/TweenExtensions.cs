// Stand-in for DOTween's extension methods: settings (SetEase...), Sequence building, control (Kill...) and Transform shortcuts.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// <summary>
        /// A loops value of -1 makes the full duration negative here, so the tween jumps to its end
        /// value and completes on its first frame; in DOTween, -1 loops forever.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        { t.loops = loops; t.loopType = loopType; return t; }
        /// true: runs on unscaled time, so timeScale does not slow it.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static Sequence Append(this Sequence s, Tween t) { s.insert(s.duration, t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.insert(atPosition, t); return s; }
    }

    public static class TweenExtensions
    {
        /// Safe on null; with complete, the tween jumps to its end (callbacks run) first.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.goTo(t.fullDuration);
            t.kill();
        }
        public static T Pause<T>(this T t) where T : Tween { t.paused = true; return t; }
        public static T Play<T>(this T t) where T : Tween { t.paused = false; return t; }
        /// False when paused, complete or killed.
        public static bool IsPlaying(this Tween t) { return !t.killed && !t.paused && !t.complete; }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        { return DOTween.To(() => target.position, (Vector3 x) => target.position = x, endValue, duration); }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
        { return DOTween.To(() => target.localPosition, (Vector3 x) => target.localPosition = x, endValue, duration); }

        /// Euler angles, each axis the short way round (DOTween's RotateMode.Fast).
        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.make<Vector3, VectorOptions>(() => target.eulerAngles, x => target.rotation = Quaternion.Euler(x), endValue, duration,
                (a, b, r) => a + new Vector3(wrap(b.x - a.x), wrap(b.y - a.y), wrap(b.z - a.z)) * r);
        }

        static float wrap(float d)
        {
            d %= 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }
    }
}

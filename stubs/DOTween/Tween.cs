// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening): real tweens run by TweenManager on the stand-in engine's frames.
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        public TweenCallback onUpdate, onComplete;
        internal float delay, elapsedDelay, duration, elapsed, seqPos;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, paused, killed, complete, started;

        internal Tween() { TweenManager.tweens.Add(this); }
        internal float fullDuration { get { return duration * loops; } }
        internal virtual void startup() { }
        internal abstract void apply(float ratio);

        /// One frame of a top-level tween: the delay first, then the tween; a complete tween is killed.
        internal void advance(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
            }
            goTo(elapsed + dt);
            if (complete) kill();
        }

        /// Puts the tween at time t (start value taken on the first call), then runs its callbacks.
        internal void goTo(float t)
        {
            if (!started) { started = true; startup(); }
            float full = fullDuration;
            elapsed = t < full ? t : full;
            float p = 1;
            if (duration > 0)
            {
                int loop = (int)(elapsed / duration);
                p = elapsed / duration - loop;
                if (loop >= loops) { loop = loops - 1; p = 1; }
                if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            }
            apply(EaseCurve.eval(ease, p));
            if (onUpdate != null) onUpdate();
            if (elapsed >= full && !complete)
            {
                complete = true;
                if (onComplete != null) onComplete();
            }
        }

        internal virtual void kill() { killed = true; }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> _items = new List<Tween>();

        internal Sequence() { ease = Ease.Linear; }

        /// Takes t out of the manager: the sequence drives it from position at (plus t's delay).
        internal void insert(float at, Tween t)
        {
            TweenManager.tweens.Remove(t);
            t.seqPos = at + t.delay;
            t.delay = 0;
            _items.Add(t);
            if (t.seqPos + t.fullDuration > duration) duration = t.seqPos + t.fullDuration;
        }

        internal override void apply(float ratio)
        {
            float time = ratio * duration;
            foreach (Tween t in _items)
            {
                if (killed) return;
                if (time >= t.seqPos || t.started) t.goTo(time > t.seqPos ? time - t.seqPos : 0);
            }
        }

        internal override void kill()
        {
            base.kill();
            foreach (Tween t in _items) t.kill();
        }
    }
}

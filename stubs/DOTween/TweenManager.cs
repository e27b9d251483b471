// Stand-in for DOTween's update loop: advances every live tween at the end of each stand-in engine frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Player.onFrameEnd += update;
            Player.onReset += () => { foreach (Tween t in tweens) t.kill(); tweens.Clear(); };
        }

        /// Tweens made by callbacks during this loop start on the next frame. As DOTween's safe mode, a tween
        /// whose getter, setter or callback throws is logged and killed.
        static void update()
        {
            tweens.RemoveAll(t => t.killed);
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || t.paused) continue;
                try { t.advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { Debug.LogWarning("DOTween: tween killed after " + e); t.kill(); }
            }
        }
    }
}

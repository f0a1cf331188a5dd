// Replacement of the DOTween plug-in (DG.Tweening): tweens that move their value over time on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, OutBack, InBack }
    public enum LoopType { Restart, Yoyo, Incremental }

    public class Tween
    {
        internal float duration, elapsed, delay;
        internal int loops = 1;
        internal Action<float> apply;
        internal TweenCallback onComplete, onUpdate;
        internal object target;
        public bool active { get; internal set; } = true;
        public void Kill(bool complete = false) { if (complete) Finish(); active = false; }
        public bool IsPlaying() { return active; }

        internal void Step(float dt)
        {
            if (delay > 0) { delay -= dt; return; }
            elapsed += dt;
            float total = duration * Math.Max(1, loops);
            if (loops < 0 || elapsed < total)
            {
                float t = duration <= 0 ? 1 : (elapsed % duration) / duration;
                apply?.Invoke(t);
                onUpdate?.Invoke();
                return;
            }
            Finish();
        }
        void Finish()
        {
            if (!active) return;
            active = false;
            apply?.Invoke(1f);
            onUpdate?.Invoke();
            onComplete?.Invoke();
        }
    }
    public class Tweener : Tween { }
    public class Sequence : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static Tweener Add(object target, float duration, Action<float> apply)
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.OnFrame += () =>
                {
                    foreach (var t in tweens.ToArray())
                    {
                        if (t.active) t.Step(Time.deltaTime);
                        if (!t.active) tweens.Remove(t);
                    }
                };
            }
            var tw = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tw);
            return tw;
        }

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (Equals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return DOTween.Add(target, duration, t =>
            {
                var c = target.color;
                c.a = Mathf.Clamp01(start + (endValue - start) * t);
                target.color = c;
            });
        }
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}

namespace DG { }

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

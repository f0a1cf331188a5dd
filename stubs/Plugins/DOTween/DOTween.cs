// Replacement of the DOTween plug-in (DG.Tweening): tweens that move their value over time on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, OutBack, InBack, InElastic }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum LoopType { Restart, Yoyo, Incremental }

    public class Tween
    {
        internal float duration, elapsed, delay;
        internal int loops = 1;
        /// <summary>
        /// With no SetEase the ease stays Unset, which Eval treats as linear; DOTween itself eases
        /// such tweens with its default ease, OutQuad.
        /// </summary>
        internal Ease ease;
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
                apply?.Invoke(Eval(ease, t));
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
        static float Eval(Ease e, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1, h = (float)Math.PI / 2;
            switch (e)
            {
                case Ease.InSine: return 1 - Mathf.Cos(t * h);
                case Ease.OutSine: return Mathf.Sin(t * h);
                case Ease.InOutSine: return (1 - Mathf.Cos(t * 2 * h)) / 2;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
                case Ease.InElastic: return t <= 0 ? 0 : -(float)Math.Pow(2, 10 * t - 10) * Mathf.Sin((10 * t - 10.75f) * 4 * h / 3);
                default: return t;
            }
        }
    }
    public class Tweener : Tween { }
    /// <summary>
    /// Sequence adds nothing to Tween here, unlike DOTween's Sequence, which has Append, Join and
    /// Insert to chain tweens.
    /// </summary>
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
                        if (t.target is UnityEngine.Object o && o == null) t.Kill(); // its object was destroyed
                        if (t.active) t.Step(Time.deltaTime);
                        if (!t.active) tweens.Remove(t);
                    }
                };
            }
            var tw = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tw);
            return tw;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = getter();
            return Add(null, duration, t => setter(ShortcutExtensions.Lerp(start, endValue, t)));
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
        /// <summary>
        /// The loop type is ignored, so every loop restarts from the start value, unlike DOTween,
        /// where Yoyo runs back and forth and Incremental goes on from the end value.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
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
                c.a = Mathf.Clamp01(Lerp(start, endValue, t));
                target.color = c;
            });
        }
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color s = target.color, e = endValue;
            return DOTween.Add(target, duration, t => target.color = new Color(Lerp(s.r, e.r, t), Lerp(s.g, e.g, t), Lerp(s.b, e.b, t), Lerp(s.a, e.a, t)));
        }
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, target.position, endValue, duration, snapping, v => target.position = v);
        }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, target.localPosition, endValue, duration, snapping, v => target.localPosition = v);
        }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Move(target, target.localPosition.x, endValue, duration, snapping, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z));
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, target.localScale, endValue, duration, false, v => target.localScale = v);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Move(target, Turn(target.eulerAngles, endValue, mode), endValue, duration, false, v => target.eulerAngles = v);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Move(target, Turn(target.localEulerAngles, endValue, mode), endValue, duration, false, v => target.localEulerAngles = v);
        }
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        // Exact at both ends (t = 0 gives a, t = 1 gives b); eases may overshoot, so t is not clamped.
        internal static float Lerp(float a, float b, float t) { return a * (1 - t) + b * t; }
        static Tweener Move(object target, float start, float end, float duration, bool snapping, Action<float> set)
        {
            return DOTween.Add(target, duration, t => { var v = Lerp(start, end, t); set(snapping ? Mathf.Round(v) : v); });
        }
        static Tweener Move(object target, Vector3 s, Vector3 e, float duration, bool snapping, Action<Vector3> set)
        {
            return DOTween.Add(target, duration, t =>
            {
                var v = new Vector3(Lerp(s.x, e.x, t), Lerp(s.y, e.y, t), Lerp(s.z, e.z, t));
                set(snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v);
            });
        }
        // Fast turns each angle the short way round: the start is moved by whole turns to within 180 degrees of the end.
        static Vector3 Turn(Vector3 from, Vector3 to, RotateMode mode)
        {
            if (mode != RotateMode.Fast) return from;
            return new Vector3(to.x - Short(to.x - from.x), to.y - Short(to.y - from.y), to.z - Short(to.z - from.z));
        }
        static float Short(float d) { d %= 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }
    }
}

namespace DG { }

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

/*
 * Stand-in for the DOTween asset package (DG.Tweening), which no registry serves. Tweens really
 * interpolate a float each frame of EngineHost, on scaled time or, after SetUpdate(true), unscaled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two of DOTween's eases exist in this stub; as in DOTween, OutQuad is the default when
    /// SetEase is not called.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public class Tween
    {
        internal Func<float> getter;
        internal Action<float> setter;
        internal float start, end, duration, delay, elapsed;
        internal bool unscaled, started, killed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onComplete;

        public void Kill() { killed = true; }

        /// <summary>Returns true when the tween has ended.</summary>
        internal bool Step(float scaledDelta, float unscaledDelta)
        {
            if (killed) return true;
            float dt = unscaled ? unscaledDelta : scaledDelta;
            if (delay > 0) { delay -= dt; if (delay > 0) return false; dt = -delay; delay = 0; }
            // The start value is read when the tween starts, after its delay.
            if (!started) { started = true; start = getter(); }
            elapsed += dt;
            float t = duration <= 0 ? 1f : Math.Min(1f, elapsed / duration);
            if (ease == Ease.OutQuad) t = t * (2f - t);
            setter(start + (end - start) * t);
            if (onUpdate != null) onUpdate();
            if (elapsed < duration) return false;
            if (onComplete != null) onComplete();
            return true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            Tween tween = new Tween { getter = getter, setter = setter, end = endValue, duration = duration };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float scaledDelta, float unscaledDelta)
        {
            foreach (Tween tween in tweens.ToArray())
                if (tween.Step(scaledDelta, unscaledDelta)) tweens.Remove(tween);
        }

        internal static void Clear() { tweens.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this Material target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        public static Tween DOFade(this tk2dTextMesh target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        /// <summary>Tweens all four channels from the sprite's colour at start to endValue.</summary>
        public static Tween DOColor(this tk2dSprite target, Color endValue, float duration)
        {
            Color from = target.color;
            return DOTween.To(() => { from = target.color; return 0f; }, t => target.color = new Color(
                from.r + (endValue.r - from.r) * t, from.g + (endValue.g - from.g) * t,
                from.b + (endValue.b - from.b) * t, from.a + (endValue.a - from.a) * t), 1f, duration);
        }
    }
}

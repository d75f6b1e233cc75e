// Stand-in for the DOTween tweening library (DG.Tweening): only the tweens the scripts call. Tweens
// advance with the engine's frames (scaled time unless SetUpdate(true)), end exactly on their end
// value, a shake ends where it started, and a tween stops with its target.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear }

    public class Tweener
    {
        static readonly List<Tweener> _active = new List<Tweener>();
        readonly Component _target;
        readonly float _duration;
        readonly Action<float> _apply;
        float _elapsed;
        Ease _ease = Ease.Unset;
        bool _independent;

        /// <summary>apply gets the eased progress, exactly 1 on the last step.</summary>
        internal Tweener(Component target, float duration, Action<float> apply)
        {
            _target = target; _duration = duration; _apply = apply;
            _active.Add(this);
        }

        public Tweener SetEase(Ease ease) { _ease = ease; return this; }
        public Tweener SetUpdate(bool isIndependentUpdate) { _independent = isIndependentUpdate; return this; }

        internal static void UpdateAll(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in _active.ToArray())
            {
                if (!t._target) { _active.Remove(t); continue; }
                t._elapsed += t._independent ? unscaledDeltaTime : deltaTime;
                float p = t._duration <= 0 ? 1 : Math.Min(1, t._elapsed / t._duration);
                // Linear as asked; anything else takes the library's default, an out-quad curve.
                t._apply(p >= 1 ? 1 : t._ease == Ease.Linear ? p : p * (2 - p));
                if (p >= 1) _active.Remove(t);
            }
        }

        internal static int Kill(Component target) => _active.RemoveAll(t => ReferenceEquals(t._target, target));
        internal static void KillAll() => _active.Clear();

        internal static Tweener Float(Component target, float from, float to, float duration, Action<float> set) =>
            new Tweener(target, duration, p => set(p >= 1 ? to : from + (to - from) * p));
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            Tweener.Float(t, t.position.x, endValue, duration, v => { var p = t.position; p.x = v; t.position = p; });

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            Tweener.Float(t, t.position.y, endValue, duration, v => { var p = t.position; p.y = v; t.position = p; });

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Tweener.Float(t, t.localPosition.y, endValue, duration, v => { var p = t.localPosition; p.y = v; t.localPosition = p; });

        /// <summary>Random offsets up to strength, fading out, back on the start at the end.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10)
        {
            var start = t.position;
            return new Tweener(t, duration, p => t.position = p >= 1 ? start : start + new Vector3(
                UnityEngine.Random.Range(-strength.x, strength.x), UnityEngine.Random.Range(-strength.y, strength.y),
                UnityEngine.Random.Range(-strength.z, strength.z)) * (1 - p));
        }

        public static int DOKill(this Transform t) => Tweener.Kill(t);

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
        {
            var c = r.color;
            return new Tweener(r, duration, p => r.color = p >= 1 ? endValue :
                new Color(c.r + (endValue.r - c.r) * p, c.g + (endValue.g - c.g) * p, c.b + (endValue.b - c.b) * p, c.a + (endValue.a - c.a) * p));
        }

        public static Tweener DOFade(this Image image, float endValue, float duration) =>
            Tweener.Float(image, image.color.a, endValue, duration, v => { var c = image.color; c.a = v; image.color = c; });
    }
}

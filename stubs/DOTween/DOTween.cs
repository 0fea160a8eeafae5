// Stand-in for DOTween: DOMove, DORotate, DORotateQuaternion and DOFade move their target linearly
// over the duration on the engine stand-in's frames, then set the end value and call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal Object target;
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();
        static bool _hooked;

        internal static Tweener To(Object target, float duration, Action<float> apply)
        {
            if (!_hooked)
            {
                Host.TweenUpdate += Update;
                _hooked = true;
            }
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            _tweens.Add(tween);
            return tween;
        }

        static void Update(float delta)
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                // A tween whose target was destroyed is dropped.
                if (!(tween.target is null) && tween.target == null)
                {
                    _tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += delta;
                // Frames are fixed steps, so a sum of them within a hair of the duration is the end.
                float t = tween.elapsed >= tween.duration - 1e-4f ? 1 : tween.elapsed / tween.duration;
                // Progress goes straight into apply with no easing, unlike DOTween, whose tweens
                // use an OutQuad ease by default.
                tween.apply(t);
                if (t >= 1)
                {
                    _tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return DOTween.To(target, duration, t => target.position = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            target.DORotateQuaternion(Quaternion.Euler(endValue), duration);

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion start = target.rotation;
            return DOTween.To(target, duration, t => target.rotation = Quaternion.Lerp(start, endValue, t));
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            float start = target.color.a;
            return DOTween.To(target, duration, t => target.color = WithAlpha(target.color, start + (endValue - start) * t));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return DOTween.To(target, duration, t => target.color = WithAlpha(target.color, start + (endValue - start) * t));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = target.alpha;
            return DOTween.To(target, duration, t => target.alpha = start + (endValue - start) * t);
        }

        static Color WithAlpha(Color c, float a) => new Color(c.r, c.g, c.b, a);
    }
}

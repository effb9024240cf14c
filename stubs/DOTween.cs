// Replacement for DOTween (DG.Tweening), which no registry here serves: the tweens that the game's
// scripts use. A tween interpolates from the value at its first frame to the end value over its
// duration, driven by a MonoBehaviour's Update; at the end it sets the end value and calls OnKill.
// A tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two eases are defined here, whereas DOTween's Ease enum has many more.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        OutBack
    }

    public class Tween
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        Vector3 startValue;
        float elapsed = -1;
        Ease ease = Ease.OutQuad;
        TweenCallback onKill;

        internal Tween(UnityEngine.Object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
        {
            this.target = target;
            this.duration = duration;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            TweenRunner.Add(this);
        }

        public Tween SetEase(Ease value)
        {
            ease = value;
            return this;
        }

        public Tween OnKill(TweenCallback callback)
        {
            onKill = callback;
            return this;
        }

        // One frame; false once the tween is over.
        internal bool Step(float deltaTime)
        {
            if (!target)
            {
                return false;
            }
            if (elapsed < 0)
            {
                startValue = getter();
                elapsed = 0;
            }
            elapsed += deltaTime;
            if (elapsed < duration)
            {
                float t = elapsed / duration;
                float k = ease == Ease.OutBack ? 1 + (t - 1) * (t - 1) * (2.70158f * (t - 1) + 1.70158f) : 1 - (1 - t) * (1 - t);
                setter(startValue + (endValue - startValue) * k);
                return true;
            }
            setter(endValue);
            if (onKill != null)
            {
                onKill();
            }
            return false;
        }
    }

    public class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.Step(Time.deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () => new Vector3(target.localPosition.x, 0, 0),
                v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, 0, 0));
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () => new Vector3(0, target.localPosition.y, 0),
                v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z), new Vector3(0, endValue, 0));
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue));
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            return new Tween(target, duration, () => new Vector3(target.color.a, 0, 0),
                v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), new Vector3(endValue, 0, 0));
        }
    }
}

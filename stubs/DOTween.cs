// Stand-in for DOTween (DG.Tweening): a small working replacement with only the calls that the game
// makes. Each tween steps every frame by Time.deltaTime, through a behaviour that it creates, applies
// its ease, calls OnUpdate after each step and OnComplete once at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack, InBack }

    public class Tweener
    {
        const float Overshoot = 1.70158f;
        readonly Action<float> setter;
        readonly float from, to, duration;
        float elapsed;
        /// <summary>
        /// Tweens start with a linear ease in this stub, while DOTween's default ease is OutQuad.
        /// </summary>
        Ease ease = Ease.Linear;
        Action update, complete;

        internal Tweener(float from, Action<float> setter, float to, float duration)
        {
            this.from = from;
            this.setter = setter;
            this.to = to;
            this.duration = duration;
        }

        public Tweener OnUpdate(Action action) { update = action; return this; }
        public Tweener OnComplete(Action action) { complete = action; return this; }
        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }

        /// <summary>Moves the tween on by dt; false once it has ended.</summary>
        internal bool Step(float dt)
        {
            elapsed = Math.Min(elapsed + dt, duration);
            float t = duration > 0 ? elapsed / duration : 1;
            if (ease == Ease.OutBack)
            {
                t -= 1;
                t = t * t * ((Overshoot + 1) * t + Overshoot) + 1;
            }
            else if (ease == Ease.InBack)
            {
                t = t * t * ((Overshoot + 1) * t - Overshoot);
            }
            setter(elapsed < duration ? from + (to - from) * t : to);
            update?.Invoke();
            if (elapsed < duration) return true;
            complete?.Invoke();
            return false;
        }
    }

    public static class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            Tweener tween = new Tweener(getter(), setter, endValue, duration);
            TweenRunner.Add(tween);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveY(this Transform transform, float endValue, float duration)
        {
            return DOTween.To(() => transform.position.y,
                y => transform.position = new Vector3(transform.position.x, y, transform.position.z), endValue, duration);
        }

        public static Tweener DOScale(this Transform transform, float endValue, float duration)
        {
            Vector3 start = transform.localScale;
            return DOTween.To(() => 0, t => transform.localScale = start + (Vector3.one * endValue - start) * t, 1, duration);
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static TweenRunner runner;

        internal static void Add(Tweener tween)
        {
            if (runner == null) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (!tween.Step(Time.deltaTime)) tweens.Remove(tween);
            }
        }
    }
}

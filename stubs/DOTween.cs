// Stand-in for DOTween (DG.Tweening), with only the tweens the game's pages call: the value moves
// over the duration as EngineLoop runs frames, and onComplete fires at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        private static readonly List<Tweener> running = new List<Tweener>();
        public TweenCallback onComplete;
        private readonly Vector3 from, to;
        private readonly float duration;
        private readonly Action<Vector3> apply;
        private float elapsed;

        internal Tweener(Vector3 from, Vector3 to, float duration, Action<Vector3> apply)
        {
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        internal static void StepAll(float seconds)
        {
            foreach (var tween in running.ToArray())
            {
                tween.elapsed += seconds;
                // The value moves linearly here, unlike DOTween, whose tweens use an OutQuad ease
                // by default.
                tween.apply(Vector3.Lerp(tween.from, tween.to, tween.elapsed / tween.duration));
                if (tween.elapsed >= tween.duration)
                {
                    running.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target.localScale, endValue, duration, value => target.localScale = value);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target.localPosition, endValue, duration, value => target.localPosition = value);
    }
}
